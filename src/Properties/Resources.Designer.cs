namespace TreeGXPlugins.Properties
{
	// Доступ к ресурсам Resources.resx: картинки кнопки развернуть и свернуть
	internal class Resources
	{
		private static System.Resources.ResourceManager m_ResourceManager;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (m_ResourceManager == null)
					m_ResourceManager = new System.Resources.ResourceManager("TreeGXPlugins.Properties.Resources", typeof(Resources).Assembly);
				return m_ResourceManager;
			}
		}

		internal static System.Drawing.Bitmap btnExpand
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnExpand"); }
		}

		internal static System.Drawing.Bitmap btnCollapse
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnCollapse"); }
		}
	}
}
