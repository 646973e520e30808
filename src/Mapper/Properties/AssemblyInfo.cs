using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Mapper.Tests")]
