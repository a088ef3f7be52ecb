/*
 * Picks, for a named page, the stored width/height pair that lies closest to a given screen size.
 * BuildPairIndex scans the subfolders of a folder under a project directory taken from the
 * application settings, reads a size and a page name out of each folder name, and groups the sizes
 * by page. FindNearestPair splits that page's sizes into landscape and portrait sets and searches
 * the set matching the screen's orientation first, then the other one. Any failure becomes a
 * ConfigException. The index is rebuilt from disk on every lookup and nothing is cached between
 * calls.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

/// <summary>
/// Finds the stored scene size that best fits a device screen.
/// </summary>
internal sealed class PairLookup
{
    private static readonly ILog logger = LogManager.GetLogger(typeof(PairLookup));

    /// <summary>
    /// A page name absent from the index raises KeyNotFoundException, which is caught below and
    /// wrapped like any other failure.
    /// </summary>
    internal static KeyValuePair<int, int> FindNearestPair(string pageName, int width, int height)
    {
        try
        {
            List<KeyValuePair<int, int>> landscapeSizes;
            List<KeyValuePair<int, int>> portraitSizes;

            SplitByDiagonal(LoadPairIndex()[pageName], out landscapeSizes, out portraitSizes);
            KeyValuePair<int, int> nearest = new KeyValuePair<int, int>(0, 0);
            if (width >= height)
            {
                //If width is greater than or equal to height

                nearest = FindNearestPoint(width, height, landscapeSizes);
                
                // A (0,0) result means the landscape set was empty, so the portrait set is
                // searched with width and height swapped. For example, a 1280x800 screen is passed
                // as (800,1280) and matches a stored 800x1280 at distance 0.
                if (nearest.Key == 0 && nearest.Value == 0)
                {
                    nearest = FindNearestPoint(height, width, portraitSizes);
                }
            }
            else
            {
                //If width is less than height

                nearest = FindNearestPoint(width, height, portraitSizes);
                
                if (nearest.Key == 0 && nearest.Value == 0)
                {
                    nearest = FindNearestPoint(height, width, landscapeSizes);
                }
            }
            // Still (0,0) means neither set gave a match; the bare exception only serves to reach
            // the catch block.
            if (nearest.Key == 0 && nearest.Value == 0)
            {
                throw new Exception();
            }
            return nearest;
        }
        catch (Exception exce)
        {
            // Every failure, including a missing page, a missing project directory setting or no
            // match, surfaces as this one error code, with the original exception kept as the
            // inner exception.
            throw new ConfigException(error_code.design_loading_failed, false, exce);
        }
    }

    /// <summary>
    /// Returns the entry with the smallest sum of absolute differences. For a 1000x700 target,
    /// (1024,768) scores 24+68=92 and beats (800,600) at 200+100=300. The comparison is strict, so
    /// on a tie the earlier entry wins, and an empty list yields (0,0).
    /// </summary>
    internal static KeyValuePair<int, int> FindNearestPoint(int width, int height, List<KeyValuePair<int, int>> sizes)
    {
        KeyValuePair<int, int> nearest = new KeyValuePair<int, int>(0, 0);
        if (sizes.Count > 0)
        {
            nearest = sizes[0];
            for (int index = 0; index < sizes.Count; index++)
            {
                if ((Math.Abs(sizes[index].Key - width) + Math.Abs(sizes[index].Value - height)) < (Math.Abs(nearest.Key - width) + Math.Abs(nearest.Value - height)))
                {
                    nearest = sizes[index];
                }
            }
        }
        return nearest;
    }

    /// <summary>
    /// Square sizes, where width equals height, go to the landscape list; input order is kept in
    /// both lists.
    /// </summary>
    internal static void SplitByDiagonal(List<KeyValuePair<int, int>> sizes, out List<KeyValuePair<int, int>> landscapeSizes, out List<KeyValuePair<int, int>> portraitSizes)
    {
        landscapeSizes = new List<KeyValuePair<int, int>>();
        portraitSizes  = new List<KeyValuePair<int, int>>();
        foreach (KeyValuePair<int, int> size in sizes)
        {
            if (size.Key >= size.Value)
            {
                landscapeSizes.Add(size);
            }
            else
            {
                portraitSizes.Add(size);
            }
        }
    }

    internal static Dictionary<string, List<KeyValuePair<int, int>>> LoadPairIndex()
    {
        return BuildPairIndex(ConfigurationManager.AppSettings[ResourceStringTable.GetString(-386572554)]);
    }

    internal static Dictionary<string, List<KeyValuePair<int, int>>> BuildPairIndex(string projectDirectory)
    {
        String name;
        // DirectoryInfo is built outside the try below, so a null project directory throws to the
        // caller from Path.Combine.
        System.IO.DirectoryInfo pagesFolder = new System.IO.DirectoryInfo(Path.Combine(projectDirectory, ResourceStringTable.GetString(-386567907)));
        DirectoryInfo[] folders = null;
        try
        {
            // return children directories
            folders = pagesFolder.GetDirectories();
        }
        catch (Exception exp)
        {
            // An unreadable or absent folder is only logged, and the method then returns an empty
            // dictionary.
            logger.Info(exp.Message);
        }
        Dictionary<string, List<KeyValuePair<int, int>>> sizesByPage = new Dictionary<string, List<KeyValuePair<int, int>>>();
        if (folders != null)
        {
            for (int index = 0; index < folders.Length; index++)
            {
                name = folders[index].Name;
                
                try
                {
                    // Folders whose name matches this first pattern are skipped entirely.
                    if (!System.Text.RegularExpressions.Regex.IsMatch(name, ResourceStringTable.GetString(-386580860)))
                    {
                        int separator = name.IndexOf(ResourceStringTable.GetString(-386573846));
                        String size = string.Empty;
                        // If the separator is at position 0 or not found, size stays empty, and
                        // the pattern and length checks below decide whether the folder is used.
                        if (separator > 0)
                        {
                            size = name.Substring(0, separator);
                        }
                        if (System.Text.RegularExpressions.Regex.IsMatch(size, ResourceStringTable.GetString(-386580808)) && name.Length > separator + 1)
                        {
                            name = name.Substring(separator + 1);
                            // Several folders can name the same page, so each page collects one
                            // size per matching folder.
                            if (!sizesByPage.ContainsKey(name))
                            {
                                sizesByPage.Add(name, new List<KeyValuePair<int, int>>());
                            }
                            sizesByPage[name].Add(ParseSize(size));
                        }
                    }
                }
                catch (Exception)
                {
                    // A failure for one folder is logged with its name and that folder is skipped;
                    // the scan continues with the rest.
                    logger.Error(ResourceStringTable.GetString(-386580784) + name);
                }
            }
        }
        return sizesByPage;
    }

    private static KeyValuePair<int, int> ParseSize(string text)
    {
        // Width is the text before the first occurrence of the size separator, and height is
        // everything from one character past it. Non-numeric or overflowing text makes
        // Convert.ToInt32 throw, which BuildPairIndex catches for each folder.
        int width = Convert.ToInt32(text.Substring(0, text.IndexOf(ResourceStringTable.GetString(-386567926))));
        int height = Convert.ToInt32(text.Substring(text.IndexOf(ResourceStringTable.GetString(-386567926)) + 1));
        return new KeyValuePair<int, int>(width, height);
    }
}
