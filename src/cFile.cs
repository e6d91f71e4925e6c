/// <summary>
/// Static helpers that create a directory when it is absent and test whether a file exists.
/// </summary>
public class cFile {

	public static void path_EnsureExists(string pathIn) {
		if (!System.IO.Directory.Exists(pathIn)) {
			System.IO.Directory.CreateDirectory(pathIn);
		}
	}

	public static bool path_DoesPathExist(string pathIn) {
		return System.IO.File.Exists(pathIn);
	}
}
