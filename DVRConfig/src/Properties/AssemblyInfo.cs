using System.Reflection;

[assembly: AssemblyTitle("DVRConfig")]
[assembly: AssemblyCompany("Valemark Systems")]
[assembly: AssemblyProduct("DVRConfig")]
[assembly: AssemblyCopyright("Copyright © Valemark Systems")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
