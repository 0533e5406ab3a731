/*
 * Exposes version, build number and build type, read lazily from the versionText text resource,
 * which holds the three values separated by pipes. Each property calls initialise first, and
 * initialise loads and splits the resource only once.
 */
using UnityEngine;

public class Build
{
    #region Fields

    static bool initialised;
    static string version;
    static string buildNumber;
    static string buildType;

    #endregion

    #region Methods

    static void initialise()
    {
        if (!initialised)
        {
            TextAsset storedBuildInfo = Resources.Load<TextAsset>("versionText");

            if (storedBuildInfo != null)
            {
                // Splitting into at most three parts keeps any further pipes inside the build
                // type, so 1.4|212|Beta|x gives 1.4, 212 and Beta|x.
                string[] components = storedBuildInfo.text.Split(new char[] { '|' }, 3);
                version = components[0];
                buildNumber = components[1];
                buildType = components[2];
            }
            else
            {
                // Without the resource, all three values read Unknown.
                version = "Unknown";
                buildNumber = "Unknown";
                buildType = "Unknown";
            }

            initialised = true;
        }
    }

    #endregion

    #region Properties

    public static string Version { get { initialise(); return version; } }
    public static string BuildNumber { get { initialise(); return buildNumber; } }
    public static string BuildType { get { initialise(); return buildType; } }

    #endregion
}
