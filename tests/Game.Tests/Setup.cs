using System.IO;
using Xunit;

// the stand-in engine is one static world: tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	/// <summary>A new, empty data folder (persistentDataPath) for one run.</summary>
	public static string NewDataFolder()
	{
		// Each run gets its own random folder under the temp path, so saves from earlier tests
		// never leak in. Nothing here deletes it.
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		return dir;
	}
}
