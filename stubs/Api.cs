// Stand-in for the API plug-in that 001 and 004 depend on: 001 imports its namespace and uses
// nothing in it, so the namespace holds only this empty placeholder type.
namespace GTFO.API;

public static class Placeholder
{
}
