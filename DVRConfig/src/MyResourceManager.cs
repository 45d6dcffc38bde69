/*
 * Loads the DVRConfig.Strings resources from this assembly; GetString simply passes through.
 */
using System.Reflection;
using System.Resources;

namespace DVRConfig
{
	public class MyResourceManager : ResourceManager
	{
		public MyResourceManager()
			: base("DVRConfig.Strings", Assembly.GetExecutingAssembly())
		{
		}

		public override string GetString(string name)
		{
			return base.GetString(name);
		}
	}
}
