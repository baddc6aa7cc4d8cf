using System;
using System.Linq;
using System.Windows.Forms;

namespace NorvaTix.Tests
{
    /// <summary>
    /// Runs a scenario in a new AppDomain whose settings file is the app folder's own
    /// NorvaTix.exe.config, as when NorvaTix.exe starts. Mono's ConfigurationManager never reloads
    /// a section, so each start with other settings needs a domain of its own.
    /// </summary>
    internal static class Sandbox
    {
        public static void Run(CrossAppDomainDelegate scenario)
        {
            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = AppFolder.Path,
                ConfigurationFile = AppFolder.File("NorvaTix.exe.config")
            };
            AppDomain domain = AppDomain.CreateDomain("NorvaTix", null, setup);
            try
            {
                domain.DoCallBack(new Call { Scenario = scenario }.Run);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Serializable]
        private class Call
        {
            public CrossAppDomainDelegate Scenario;

            public void Run()
            {
                try
                {
                    Scenario();
                }
                catch (Exception e)
                {
                    // assertion exceptions are not serializable: hand the text over
                    throw new Exception(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
                }
                finally
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        Button stop = form.Controls.Find("btnServerStop", true).OfType<Button>().FirstOrDefault();
                        if (stop != null && stop.Enabled)
                        {
                            stop.PerformClick();
                            for (int i = 0; i < 200 && stop.Enabled; i++)
                            {
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(10);
                            }
                        }
                        (form as Elmetro.Ef.Broker.NorvaTix)?.ni.Dispose();
                        form.Dispose();
                    }
                }
            }
        }
    }
}
