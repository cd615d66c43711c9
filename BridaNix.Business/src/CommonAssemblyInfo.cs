using System.Reflection;

[assembly: AssemblyVersion("4.9.3799.24267")]
