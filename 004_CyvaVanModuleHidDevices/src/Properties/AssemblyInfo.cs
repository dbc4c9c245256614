using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CyvaVan.Tests")]
[assembly: InternalsVisibleTo("CyvaVan.Module.ProDevices")]
