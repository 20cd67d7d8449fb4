// Stand-in for LibTessDotNet's Vec3, which src/LibTessDotNet/LibTessDotNet.ExternalTypes.cs names and nothing reads.
namespace LibTessDotNet
{
	public struct Vec3
	{
	}
}
