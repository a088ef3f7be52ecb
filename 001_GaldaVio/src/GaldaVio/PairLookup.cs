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

    internal static KeyValuePair<int, int> FindNearestPair(string sceneArrayStringSizeValue, int deviceHS, int deviceVS)
    {
        try
        {
            List<KeyValuePair<int, int>> portraitListOrSquareOfDictionaryItemsInSceneSizeArray;
            List<KeyValuePair<int, int>> landScapeListOfDictionaryItemsInSceneSizeArray;

            SplitByDiagonal(LoadPairIndex()[sceneArrayStringSizeValue], out portraitListOrSquareOfDictionaryItemsInSceneSizeArray, out landScapeListOfDictionaryItemsInSceneSizeArray);
            KeyValuePair<int, int> bestSceneSizeAspectRatioFit = new KeyValuePair<int, int>(0, 0);
            if (deviceHS >= deviceVS)
            {
                //If width is greater than or equal to height

                bestSceneSizeAspectRatioFit = FindNearestPoint(deviceHS, deviceVS, portraitListOrSquareOfDictionaryItemsInSceneSizeArray);
                
                if (bestSceneSizeAspectRatioFit.Key == 0 && bestSceneSizeAspectRatioFit.Value == 0)
                {
                    bestSceneSizeAspectRatioFit = FindNearestPoint(deviceVS, deviceHS, landScapeListOfDictionaryItemsInSceneSizeArray);
                }
            }
            else
            {
                //If width is less than height

                bestSceneSizeAspectRatioFit = FindNearestPoint(deviceHS, deviceVS, landScapeListOfDictionaryItemsInSceneSizeArray);
                
                if (bestSceneSizeAspectRatioFit.Key == 0 && bestSceneSizeAspectRatioFit.Value == 0)
                {
                    bestSceneSizeAspectRatioFit = FindNearestPoint(deviceVS, deviceHS, portraitListOrSquareOfDictionaryItemsInSceneSizeArray);
                }
            }
            if (bestSceneSizeAspectRatioFit.Key == 0 && bestSceneSizeAspectRatioFit.Value == 0)
            {
                throw new Exception();
            }
            return bestSceneSizeAspectRatioFit;
        }
        catch (Exception exce)
        {
            throw new ConfigException(error_code.design_loading_failed, false, exce);
        }
    }

    internal static KeyValuePair<int, int> FindNearestPoint(int keyValue, int subKeyValue, List<KeyValuePair<int, int>> deswp)
    {
        KeyValuePair<int, int> localKeyValuePair = new KeyValuePair<int, int>(0, 0);
        if (deswp.Count > 0)
        {
            localKeyValuePair = deswp[0];
            for (int ll = 0; ll < deswp.Count; ll++)
            {
                if ((Math.Abs(deswp[ll].Key - keyValue) + Math.Abs(deswp[ll].Value - subKeyValue)) < (Math.Abs(localKeyValuePair.Key - keyValue) + Math.Abs(localKeyValuePair.Value - subKeyValue)))
                {
                    localKeyValuePair = deswp[ll];
                }
            }
        }
        return localKeyValuePair;
    }

    internal static void SplitByDiagonal(List<KeyValuePair<int, int>> vd, out List<KeyValuePair<int, int>> ds, out List<KeyValuePair<int, int>> dls)
    {
        ds = new List<KeyValuePair<int, int>>();
        dls  = new List<KeyValuePair<int, int>>();
        foreach (KeyValuePair<int, int> rslt in vd)
        {
            if (rslt.Key >= rslt.Value)
            {
                ds.Add(rslt);
            }
            else
            {
                dls.Add(rslt);
            }
        }
    }

    internal static Dictionary<string, List<KeyValuePair<int, int>>> LoadPairIndex()
    {
        return BuildPairIndex(ConfigurationManager.AppSettings[ResourceStringTable.GetString(-386572554)]);
    }

    internal static Dictionary<string, List<KeyValuePair<int, int>>> BuildPairIndex(string ds)
    {
        String keyValue;
        System.IO.DirectoryInfo dynamicSceneProjectPathForDevices = new System.IO.DirectoryInfo(Path.Combine(ds, ResourceStringTable.GetString(-386567907)));
        DirectoryInfo[] dynamicSceneProjectPathFileArray = null;
        try
        {
            // return children directories
            dynamicSceneProjectPathFileArray = dynamicSceneProjectPathForDevices.GetDirectories();
        }
        catch (Exception exp)
        {
            logger.Info(exp.Message);
        }
        Dictionary<string, List<KeyValuePair<int, int>>> localDictionaryTypeDecodeDictionary = new Dictionary<string, List<KeyValuePair<int, int>>>();
        if (dynamicSceneProjectPathFileArray != null)
        {
            for (int ll = 0; ll < dynamicSceneProjectPathFileArray.Length; ll++)
            {
                keyValue = dynamicSceneProjectPathFileArray[ll].Name;
                
                try
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(keyValue, ResourceStringTable.GetString(-386580860)))
                    {
                        int subKeyIndexValueIndexValue = keyValue.IndexOf(ResourceStringTable.GetString(-386573846));
                        String subKeyValue = string.Empty;
                        if (subKeyIndexValueIndexValue > 0)
                        {
                            subKeyValue = keyValue.Substring(0, subKeyIndexValueIndexValue);
                        }
                        if (System.Text.RegularExpressions.Regex.IsMatch(subKeyValue, ResourceStringTable.GetString(-386580808)) && keyValue.Length > subKeyIndexValueIndexValue + 1)
                        {
                            keyValue = keyValue.Substring(subKeyIndexValueIndexValue + 1);
                            if (!localDictionaryTypeDecodeDictionary.ContainsKey(keyValue))
                            {
                                localDictionaryTypeDecodeDictionary.Add(keyValue, new List<KeyValuePair<int, int>>());
                            }
                            localDictionaryTypeDecodeDictionary[keyValue].Add(convertFolderNameStringValueToBestMatchSceneSizeValue(subKeyValue));
                        }
                    }
                }
                catch (Exception)
                {
                    logger.Error(ResourceStringTable.GetString(-386580784) + keyValue);
                }
            }
        }
        return localDictionaryTypeDecodeDictionary;
    }

    private static KeyValuePair<int, int> convertFolderNameStringValueToBestMatchSceneSizeValue(string ds)
    {
        int deviceHSInt = Convert.ToInt32(ds.Substring(0, ds.IndexOf(ResourceStringTable.GetString(-386567926))));
        int screenVS = Convert.ToInt32(ds.Substring(ds.IndexOf(ResourceStringTable.GetString(-386567926)) + 1));
        return new KeyValuePair<int, int>(deviceHSInt, screenVS);
    }
}
