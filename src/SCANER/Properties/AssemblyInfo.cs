using System.Reflection;
using System.Runtime.InteropServices;

// 有关程序集的常规信息通过下列属性集控制。
[assembly: AssemblyTitle("SCANER 无线点菜接口")]
[assembly: AssemblyDescription("无线点菜机与点菜软件之间的接口程序")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("SCANER")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("SCANER Wireless Ordering Interface")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
