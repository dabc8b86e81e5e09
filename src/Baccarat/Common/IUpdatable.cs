/*
 * Contract for objects advanced each tick by an elapsed time dt.
 */
namespace Baccarat.Common
{
	public interface IUpdatable
	{
		void Update(float dt);
	}
}
