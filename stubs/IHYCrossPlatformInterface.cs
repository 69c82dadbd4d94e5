// Stand-in for the RemObjects Hydra plug-in framework's marker interface: an empty interface,
// the host framework itself is not rebuilt here.
namespace RemObjects.Hydra.CrossPlatform
{
	public interface IHYCrossPlatformInterface
	{
	}
}
