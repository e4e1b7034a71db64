/*
 * Entry point that builds the version file, ignoring command-line arguments.
 */
namespace AutoMD5
{
    class Program
    {
        static void Main(string[] args)
        {
            VersionCreater vc = new VersionCreater();
            vc.CreateVersionFile();
        }
    }
}
