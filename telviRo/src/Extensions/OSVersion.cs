/*
 * Maps Environment.OSVersion to a readable Windows product name and also exposes the raw version
 * string. Both properties read the value again on each access. Any platform or version combination
 * that the switches do not list yields the text UNKNOWN.
 */
using System;
namespace telviRo.Extensions
{
    public static class OSVersion
    {
        public static string GetOSName
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                string name = "UNKNOWN";

                switch (os.Platform)
                {
                    // On the Win32Windows platform only the minor version picks the name. Minor
                    // versions 0, 10 and 90 are matched, and any other minor number keeps UNKNOWN.
                    case PlatformID.Win32Windows:
                        switch (os.Version.Minor)
                        {
                            case 0:
                                name = "Windows 95";
                                break;
                            case 10:
                                if (os.Version.Revision.ToString() == "2222A")
                                    name = "Windows 98 Second Edition";
                                else
                                    name = "Windows 98";
                                break;
                            case 90:
                                name = "Windows Me";
                                break;
                        }
                        break;
                    // On the NT platform the major version picks the name, and within major 5 the
                    // minor version separates 0, 1 and 2. For example, major 10 matches no case
                    // and returns UNKNOWN.
                    case PlatformID.Win32NT:
                        switch (os.Version.Major)
                        {
                            case 3:
                                name = "Windows NT 3.51";
                                break;
                            case 4:
                                name = "Windows NT 4.0";
                                break;
                            case 5:
                                if (os.Version.Minor == 0)
                                    name = "Windows 2000";
                                else if (os.Version.Minor == 1)
                                    name = "Windows XP";
                                else if (os.Version.Minor == 2)
                                    name = "Windows Server 2003";
                                break;
                            case 6:
                                name = "Windows Vista";
                                break;
                        }
                        break;
                }
                return name;
            }
        }

        public static string GetOSVersion
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // Version.ToString gives the defined version components joined with dots.
                string name = os.Version.ToString();
                return name;
            }
        }
    }
}
