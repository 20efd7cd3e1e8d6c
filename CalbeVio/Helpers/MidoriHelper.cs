/*
 * Wraps the DaldeTor MidoriMicroappLib singleton. InitMidori must run first. It initialises the
 * library and configures it with the current user's client code and the given JWT. It records in
 * SavedEntityInstance.IsMidoriAvailable whether configuration succeeded, and keeps the instance in
 * SavedEntityInstance.MicroappLib, which the other two methods depend on. LaunchMidori
 * reconfigures with a house id before opening the home screen. OpenMidoriNotificationReceived
 * forwards a stored notification payload.
 */
using DaldeTor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace CalbeVio.Helpers
{
    public static class MidoriHelper
    {
        public static async Task InitMidori(string jwt)
        {
            try
            {
                //inizializzo fase di init
                MidoriMicroappLib microappLib = MidoriMicroappLib.Instance; //call all methods with this instance
                Console.WriteLine(string.Format("is microappLib null {0}", microappLib == null));

                // The init result is only logged; configuration still runs when it is false.
                bool resInit = await microappLib.InitMidoriMicroApp();
                Console.WriteLine($"\ninit microapp result: {resInit}\n");

                // The third argument is empty here, whereas LaunchMidori passes the widget's
                // house_id.
                bool resConfigure = await microappLib.ConfigureMicroApp(SavedEntityInstance.CurrentUserStatic.ClientCode, jwt, "");
                SavedEntityInstance.IsMidoriAvailable = resConfigure; // salvo valore per lo stato di Midori per poi non fare piu inutili chiamate
                Console.Write(string.Format("configure microapp in INIT MIDORI result: {0}", resConfigure));

                // Stored even when configuration returned false. MicroappLib stays unset only if
                // an exception is thrown before this line.
                SavedEntityInstance.MicroappLib = microappLib;

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so an exception before the assignment leaves
                // IsMidoriAvailable at its previous value.
                System.Console.Write(string.Format("configure result exception --> {0}", ex));
                return;
            }
        }

        public static async Task LaunchMidori(bool isInHomePage, string url, MidoriHomeWidget widget)
        {
            // The home screen opens only when reconfiguring with the stored JWT and the widget's
            // house_id succeeds.
            if (await SavedEntityInstance.MicroappLib.ConfigureMicroApp(SavedEntityInstance.CurrentUserStatic.ClientCode, SavedEntityInstance.JWTToken, widget.IntentParams["house_id"].ToString()))
                await SavedEntityInstance.MicroappLib.ShowMicroAppHome();
        }

        public static async Task OpenMidoriNotificationReceived()
        {
            // When configuration failed, this whole block is skipped and the pending payload stays
            // in place.
            if (SavedEntityInstance.IsMidoriAvailable)
            {
                try
                {
                    //quando è true
                    Dictionary<string, dynamic> dict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(SavedEntityInstance.MidoriNotificationReceived);

                    await SavedEntityInstance.MicroappLib.NotificationClicked(dict);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Cleared in finally so a payload is handled at most once, even when parsing
                    // or the library call throws.
                    SavedEntityInstance.MidoriNotificationReceived = null;
                }
            }
        }
    }
}
