using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ClientModules.Tests")]
