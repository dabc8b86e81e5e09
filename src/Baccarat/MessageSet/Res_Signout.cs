/*
 * Sign-out response type with no fields; nothing is parsed into it.
 */
namespace Baccarat.MessageSet
{
    public class Res_Signout
    {
    }
}
