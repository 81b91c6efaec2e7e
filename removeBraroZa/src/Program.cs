/*
 * Removes an IIS application and its application pool through Microsoft.Web.Administration. Main
 * runs the cleanup only when the pool named "BraroZaAPPPool" exists. ResetWebsite then deletes the
 * "/BraroZa" application under "Default Web Site", and after that deletes the pool. Each step
 * opens its own ServerManager and commits its changes separately.
 */
using System;
using System.Linq;
using Microsoft.Web.Administration;


namespace removeBraroZa
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                if (PoolExists())
                    ResetWebsite();
            }
            catch(Exception e)
            {
                // Any failure is printed instead of rethrown, so Main returns normally even when
                // nothing was removed.
                Console.WriteLine(e.Message);
            }
        }

        private static Boolean PoolExists()
        {

            using (ServerManager serverManager = new ServerManager())
            {
                var exists = serverManager.ApplicationPools.Any(t => t.Name == "BraroZaAPPPool");
                return exists;
            }
        }
        
        public static void DeleteApplicationPool()
        {
            using (ServerManager serverMgr = new ServerManager())
            {
                ApplicationPool appPool = serverMgr.ApplicationPools["BraroZaAPPPool"];
                ApplicationPoolCollection appPoolCol = serverMgr.ApplicationPools;
               
                appPoolCol.Remove(appPool);
                // Without CommitChanges the removal would stay in memory and would never be
                // written to the IIS configuration.
                serverMgr.CommitChanges();        
            }
        }

        private static void DeleteWebsite()
        {
            using (ServerManager serverMgr = new ServerManager())
            {
                Site defaultSite = serverMgr.Sites["Default Web Site"];
                var defaultApp = defaultSite.Applications["/BraroZa"];
                // An application already removed by an earlier run is left alone, so the pool still goes.
                if (defaultApp != null)
                    defaultSite.Applications.Remove(defaultApp);
                serverMgr.CommitChanges();
            }
        }

        private static void ResetWebsite()
        {
            DeleteWebsite();
            // The pool is checked again after the application's commit, so the pool is only looked
            // up by name and removed when it is still present.
            if (PoolExists())
                DeleteApplicationPool();
        }
    }
}
