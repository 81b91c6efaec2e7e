/*
 * Connects to the management group named by the first argument, looks up one notification
 * subscription by name and enables or disables it; the outcome or any exception message is printed
 * to the console.
 */
using System;
using Microsoft.EnterpriseManagement;
using Microsoft.EnterpriseManagement.Administration;

namespace notificationMM {
    class Program {
        static void Main(string[] args) {
            try {
                var manServer = args[0];
                var subname = args[1];
                // Convert.ToBoolean accepts "true" or "false" in any case; other text throws
                // FormatException, which the catch below reports just as it does a missing
                // argument.
                bool enabled = Convert.ToBoolean(args[2]);
                bool all = Convert.ToBoolean(args[3]);

                ManagementGroup grp = new ManagementGroup(manServer);
                NotificationSubscription subscription = grp.Notifications.GetNotificationSubscription(subname);
                
                if (!enabled) {
                    subscription.Enabled = false;
                    subscription.Update();
                    Console.WriteLine(subscription.DisplayName + " " + subscription.Name + " Has been disabled");
                } else  if (enabled){
                    subscription.Enabled = true;
                    // The fourth argument matters only when enabling: true calls Update() and
                    // false calls Update(true).
                    if (all) {
                        subscription.Update();
                    }
                    else {
                        subscription.Update(true);
                    }
                        Console.WriteLine(subscription.DisplayName + " " + subscription.Name + " Has been enabled");
                }

            }
            catch (Exception e ) {
                Console.WriteLine(e.Message);
            }

        }
    }
}
