namespace Elmetro.Ef.Broker.Properties
{
    /// <summary>
    /// Resources.resx 의 이미지/아이콘 (버튼 이미지는 빈 자리표시 이미지)
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Elmetro.Ef.Broker.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap btn_min_N { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_min_N"); } }

        internal static System.Drawing.Bitmap btn_min_O { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_min_O"); } }

        internal static System.Drawing.Bitmap btn_close_N { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_close_N"); } }

        internal static System.Drawing.Bitmap btn_close_O { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btn_close_O"); } }

        internal static System.Drawing.Icon Elmetro_Broker2 { get { return (System.Drawing.Icon)ResourceManager.GetObject("Elmetro_Broker2"); } }
    }
}
