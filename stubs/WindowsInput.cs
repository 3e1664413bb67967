// Stand-in for the InputSimulator library, which NuGet does not serve and which runs on Windows
// only: Laputa.cs names its namespaces but calls none of their members, so they stay empty.
namespace WindowsInput { }
namespace WindowsInput.Native { }
