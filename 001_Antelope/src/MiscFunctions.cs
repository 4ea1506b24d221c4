/*
 * Shortens a file path for display so it fits a maximum length, replacing parts with "...". A
 * single name after the root is truncated. When the filename alone would overflow, only the root
 * and a truncated filename are kept. Otherwise the directories around the longest one are elided
 * until the result fits. Paths already within the limit come back unchanged.
 */
using System;
using System.IO;

namespace Antelope
{
    class MiscFunctions
    {
        public static string ShortenPathname(string pathname, int maxLength)
        {
            if (pathname.Length <= maxLength)
                return pathname;

            // For a drive path GetPathRoot gives "C:\", which is three characters and already ends
            // in a separator. A longer root, such as a UNC share, gets a separator appended so
            // that the remainder starts at the first directory.
            string root = Path.GetPathRoot(pathname);
            if (root.Length > 3)
                root += Path.DirectorySeparatorChar;

            string[] elements = pathname.Substring(root.Length).Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            int filenameIndex = elements.GetLength(0) - 1;

            if (elements.GetLength(0) == 1) // pathname is just a root and filename
            {
                if (elements[0].Length > 5) // long enough to shorten
                {
                    if (root.Length + 6 >= maxLength)
                        return root + elements[0].Substring(0, 3) + "...";
                    return pathname.Substring(0, maxLength - 3) + "...";
                }
            }
            else if ((root.Length + 4 + elements[filenameIndex].Length) > maxLength) // pathname longer than max length
            {
                root += "...\\";

                int fl = elements[filenameIndex].Length;
                if (fl < 6)
                    return root + elements[filenameIndex];

                // fl is the number of filename characters kept. Because root now includes "...\",
                // maxLength - root.Length - 3 leaves room for the trailing dots.
                if (root.Length + 6 >= maxLength)
                    fl = 3;
                else
                    fl = maxLength - root.Length - 3;
                return root + elements[filenameIndex].Substring(0, fl) + "...";
            }
            else
            {
                if (elements.GetLength(0) == 2)
                    return root + "...\\" + elements[1];

                int longest = 0;
                int index = 0;
                for (int i = 0; i < filenameIndex; i++)
                {
                    if (elements[i].Length > longest)
                    {
                        index = i;
                        longest = elements[i].Length;
                    }
                }

                // Estimated length once the longest directory is replaced by "...". Example:
                // "C:\Program Files\Vendor\App\bin\tool.exe" (40 chars) with maxLength 30 gives 40
                // - 13 + 3 = 30, so the loop is skipped and the result is
                // "C:\...\Vendor\App\bin\tool.exe".
                int length = pathname.Length - longest + 3;
                int last = index + 1;

                // Widens the elided span by one directory to the left, then one to the right,
                // until the estimate fits or every directory before the filename is elided.
                while (length > maxLength)
                {
                    if (index > 0)
                        length -= (elements[--index].Length - 1);
                    if (length <= maxLength)
                        break;
                    if (last < filenameIndex)
                        length -= (elements[last++].Length - 1);
                    if ((index == 0) && (last == filenameIndex))
                        break;
                }

                for (int i = 0; i < index; i++)
                    root += elements[i] + "\\";
                root += "...\\";
                for (int i = last; i < filenameIndex; i++)
                    root += elements[i] + "\\";

                return root + elements[filenameIndex];
            }
            return pathname;
        }
    }
}
