using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CyvaVan.Tests")]
