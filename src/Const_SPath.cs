/// <summary>
/// Folder name that ConfigBase passes to BundleMgr when loading configs.
/// </summary>
public class Const_SPath
{
    public const string Path_Config = "Proto";
}
