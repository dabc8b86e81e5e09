/*
 * Base for managers that keep a reference to the shared MasterManager, which derived classes reach
 * through masterManager.
 */
namespace Baccarat.Manager
{
    public abstract class AbstractManager
    {
        protected MasterManager masterManager { get; private set; }

        protected AbstractManager( MasterManager masterManager )
        {
            this.ResetMasterManager( masterManager );
        }

        protected void ResetMasterManager( MasterManager masterManager )
        {
            this.masterManager = masterManager;
        }
    }
}
