using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EsfUtils;
using ESFCFP1TIMESWOBJLib;
using ESFCPROJECTOBJECTSLib;
using log4net;

/// <summary>
/// class to retrieve and set astrogatae information of vis
/// </summary>
internal sealed class ScheduleStore {

    /// <summary>
    /// log of astrogate
    /// </summary>
    private static readonly ILog STLogger = LogManager.GetLogger(typeof(ScheduleStore));

    /// <summary>
    /// enumeration for astrogate command types
    /// </summary>
    private enum CmdType { NORMAL, ASTRO }

    /// <summary>
    /// the key/value hash for a week command relevant value
    /// </summary>
    internal static string KEY_WEEKCMD_TIME_RELEVANT_VALUE = "TimeRelevant";
    /// <summary>
    /// the key/value hash for a week command relevant "not after"
    /// </summary>
    internal static string KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER = "TimeRelevantNotAfter";
    /// <summary>
    /// the key/value hash for a week command relevant "not before"
    /// </summary>
    internal static string KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE = "TimeRelevantNotBefore";

    /// <summary>
    /// the key/value hash for a week command attribute "hour"
    /// </summary>
    internal static string KEY_WEEKCMD_HOUR = "hour";
    /// <summary>
    /// the key/value hash for a week command attribute "minute"
    /// </summary>
    internal static string KEY_WEEKCMD_MINUTE = "minute";
    /// <summary>
    /// the key/value hash for a week command attribute "second"
    /// </summary>
    internal static string KEY_WEEKCMD_SECOND = "second";

    /// <summary>
    /// the key/value hash for a week command attribute "activ"
    /// </summary>
    internal static string KEY_WEEKCMD_ENABLED = "activ";
    /// <summary>
    /// the key/value hash for a week command attribute "type"
    /// </summary>
    internal static string KEY_WEEKCMD_TYPE = "type";
    /// <summary>
    /// the key/value hash for a week command attribute "sub type"
    /// </summary>
    internal static string KEY_WEEKCMD_SUB_TYPE = "subType";
    /// <summary>
    /// the key/value hash for a week command attribute "days"
    /// </summary>
    internal static string KEY_WEEKCMD_DAYS = "days";

    /// <summary>
    /// the key/value hash for a week command attribute "delay"
    /// </summary>
    internal static string KEY_WEEKCMD_DELAY = "delay";
    /// <summary>
    /// the key/value hash for a week command attribute "offset"
    /// </summary>
    internal static string KEY_WEEKCMD_OFFSET = "offset";

    /// <summary>
    /// the key/value hash for a data point reference attribute "site"
    /// </summary>
    private static string KEY_DATAPOINT_SITE = "keySite";
    /// <summary>
    /// the key/value hash for a data point reference attribute "item"
    /// </summary>
    private static string KEY_DATAPOINT_ITEM = "keyItem";
    /// <summary>
    /// the key/value hash for a data point reference attribute "channel"
    /// </summary>
    private static string KEY_DATAPOINT_CHANNEL = "channel";
    /// <summary>
    /// the key/value hash for data point reference attribute "short name"
    /// </summary>
    private static string KEY_DATAPOINT_SHORTNAME = "shortName";
    /// <summary>
    /// the key/value hash for data point reference attribute "hasUnit"
    /// </summary>
    private static string KEY_DATAPOINT_HASUNIT = "hasUnit";
    /// <summary>
    /// the key/value hash for data point reference attribute "long name"
    /// </summary>
    private static string KEY_DATAPOINT_LONGNAME = "longName";
    /// <summary>
    /// the key/value hash for data point reference attribute "unit text"
    /// </summary>
    private static string KEY_DATAPOINT_UNIT_TXT = "unitText";
    /// <summary>
    /// the key/value hash for data point reference attribute "multistate text"
    /// </summary>
    private static string KEY_DATAPOINT_MULTISTATE_TXT = "multistateText";
    /// <summary>
    /// the key/value hash for data point reference attribute "multistate options"
    /// </summary>
    private static string KEY_DATAPOINT_MULTISTATE_OPTIONS = "multistateOptions";
    /// <summary>
    /// the key/value hash for data point reference attribute "display type"
    /// </summary>
    private static string KEY_DATAPOINT_DISPLAY_TYPE = "displayType";
    /// <summary>
    /// the key/value hash for data point reference attribute "min"
    /// </summary>
    private static string KEY_DATAPOINT_MIN = "min";
    /// <summary>
    /// the key/value hash for data point reference attribute "max"
    /// </summary>
    private static string KEY_DATAPOINT_MAX = "max";
    /// <summary>
    /// the key/value hash for data point reference attribute "accuracy"
    /// </summary>
    private static string KEY_DATAPOINT_ACCURACY = "accuracy";
    /// <summary>
    /// the key/value hash for data point reference attribute "week cmds"
    /// </summary>
    private static string KEY_DATAPOINT_WEEK_CMDS = "weekCmds";
    /// <summary>
    /// the key/value hash for the list of data point references
    /// </summary>
    private static string KEY_DATAPOINT_REFERENCE = "datapointReferences";

    /// <summary>
    /// the display type of a multistate data point
    /// </summary>
    private static string KEY_DP_TYPE_MULTISTATE = "multistate";
    /// <summary>
    /// the display type of an analog data point
    /// </summary>
    private static string KEY_DP_TYPE_ANALOG = "analog";

    /// <summary>
    /// the key/value hash for the time configuration
    /// </summary>
    private static string KEY_TIME_CONFIGURATION = "timeconfiguration";
    /// <summary>
    /// the key/value hash for the longitude of the location in the time configuration
    /// </summary>
    private static string KEY_TIME_CONFIGURATION_LOCATION_LONGITUDE = "longitude";
    /// <summary>
    /// the key/value hash for the latitude of the location in the time configuration
    /// </summary>
    private static string KEY_TIME_CONFIGURATION_LOCATION_LATTITUDE = "lattitude";

    /// <summary>
    /// the key/value hash for the hour of the sunrise
    /// </summary>
    private static string KEY_SUNRISE_HOUR = "sunriseHour";
    /// <summary>
    /// the key/value hash for the minute of the sunrise
    /// </summary>
    private static string KEY_SUNRISE_MIN = "sunriseMinute";
    /// <summary>
    /// the key/value hash for the second of the sunrise
    /// </summary>
    private static string KEY_SUNRISE_SEC = "sunriseSecond";
    /// <summary>
    /// the key/value hash for the hour of the sunset
    /// </summary>
    private static string KEY_SUNSET_HOUR = "sunsetHour";
    /// <summary>
    /// the key/value hash for the minute of the sunset
    /// </summary>
    private static string KEY_SUNSET_MIN = "sunsetMinute";
    /// <summary>
    /// the key/value hash for the second of the sunset
    /// </summary>
    private static string KEY_SUNSET_SEC = "sunsetSecond";

    /// <summary>
    /// returns astrogate time configuration and data point data
    /// </summary>
    /// <param name="visProjectObjStore">visProjectObjStore</param>
    /// <param name="siteGuid">site</param>
    /// <returns></returns>
    internal static IDictionary<string, object> LoadSchedule(ISeltetecALogProjectCtlr visProjectObjStore, Guid siteGuid) {
        IDictionary<string, object> returnValue = null;

        var objStore = (ISeltetecALogProjectObjStore)visProjectObjStore;
        if (objStore != null) {
            var persistStreamInit = objStore.SeltetecObjStoreLoad((uint)ESFCPROJECTOBJECTSLib.OBJ_STORE_INFO._OBJ_STORE_INFO_DIALOGRAM, siteGuid, 0);
            if (persistStreamInit != null) {
                var astroGateData = (IESFB_FAPTSG)persistStreamInit;
                var datapointReferences = GetAstroDpRefs(astroGateData);
                var weekCommands = GetAstroWeekCommands(astroGateData);
                returnValue = TimeConfigurationAndDatapointDataAsDictionary(datapointReferences, weekCommands);
            }

        }
        return returnValue;
    }

    /// <summary>
    /// reads the location from the configuration
    /// </summary>
    /// <param name="longitude">longitude</param>
    /// <param name="lattitude">lattitude</param>
    /// <returns>boolean</returns>
    private static bool GetLocationProperties(out float longitude, out float lattitude) {
        longitude = 0;
        lattitude = 0;
        var configuration = new ConfigurationMigrator();
        return float.TryParse(configuration.GetSettingValue(KEY_TIME_CONFIGURATION_LOCATION_LONGITUDE), NumberStyles.Any, CultureInfo.InvariantCulture, out longitude) && float.TryParse(configuration.GetSettingValue(KEY_TIME_CONFIGURATION_LOCATION_LATTITUDE), NumberStyles.Any, CultureInfo.InvariantCulture, out lattitude);
    }

    /// <summary>
    /// sets astrogates of vis site
    /// </summary>
    /// <param name="visProjectObjStore">visProjectObjStore</param>
    /// <param name="siteGuid">guid of site</param>
    /// <param name="astrogates">astrogate values</param>
    internal static void SaveSchedule(ISeltetecALogProjectCtlr visProjectObjStore, Guid siteGuid, IDictionary<string, Object> astrogates) {
        var objStore = (ISeltetecALogProjectObjStore)visProjectObjStore;
        if (objStore != null) {
            var persistStreamInit = objStore.SeltetecObjStoreLoad((uint)ESFCPROJECTOBJECTSLib.OBJ_STORE_INFO._OBJ_STORE_INFO_DIALOGRAM, siteGuid, 0);
            if (persistStreamInit != null) {


                ///****************************************
                /// write location
                ///****************************************
                var astroGateData = (IESFB_FAPTSG)persistStreamInit;
                float _logitude;
                float _lattitude;
                if (GetLocationProperties(out _logitude, out _lattitude)) {
                    astroGateData.SeltetecSetLocation(_logitude, _lattitude);
                }


                ///****************************************
                /// transform and write daily commands
                ///****************************************
                var weekCmds = GetWeekCommands(astrogates);

                var weekCmdsCount = (uint)weekCmds.Length;

                astroGateData.SeltetecSetWeekCmds(weekCmdsCount, weekCmds);

                ///****************************************
                /// put object
                ///****************************************
                objStore.SeltetecObjStoreSave((uint)ESFCPROJECTOBJECTSLib.OBJ_STORE_INFO._OBJ_STORE_INFO_DIALOGRAM, siteGuid, 0, persistStreamInit);
            }
        }
    }

    /// <summary>
    /// returns the datapoint references in the astrogate
    /// </summary>
    /// <param name="astroGateData">the astrogate data persistance file</param>
    /// <returns>array of datapointreferences</returns>
    private static ESFCFP1TIMESWOBJLib.ESFB_FAPTS_DPRef[] GetAstroDpRefs(IESFB_FAPTSG astroGateData) {
        var _dpRefCount = astroGateData.SeltetecGetDPRefCount();
        var _dpRefTable = new ESFCFP1TIMESWOBJLib.ESFB_FAPTS_DPRef[_dpRefCount];

        astroGateData.SeltetecGetDPRefTable(_dpRefCount, _dpRefTable);

        return _dpRefTable;
    }


    /// <summary>
    /// returns the week commands of the astrogate
    /// </summary>
    /// <param name="astroGateData">the astrogate data persistance file</param>
    /// <returns>array of the week commands</returns>
    private static ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd[] GetAstroWeekCommands(IESFB_FAPTSG astroGateData) {
        var _weekCmdsCount = astroGateData.SeltetecGetWeekCmdsCount();
        var _weekCmdsTable = new ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd[_weekCmdsCount];

        astroGateData.SeltetecGetWeekCmds(_weekCmdsCount, _weekCmdsTable);

        return _weekCmdsTable;
    }


    /// <summary>
    /// calculates a reasonable min and max boundary in case they are not set
    /// </summary>
    /// <param name="min">the current min value</param>
    /// <param name="max">the current max value</param>
    /// <param name="minOut">the calculated min value</param>
    /// <param name="maxOut">the calculated max value</param>
    private static void CalculateMinMaxValue(double min, double max, ref double minOut, ref double maxOut) {
        var reasonableMin = true;
        var reasonableMax = true;

        minOut = 0;
        maxOut = 100;

        /// we need a reasonable small value as min min, e.g.: 0.000000013e-280 (1.3e-280)
        if ((min > 0.0) && (min < Math.Pow(10.0, -300.0))) {
            reasonableMin = false;
        } else {
            minOut = min;
        }
        if (max == Double.MaxValue) {
            reasonableMax = false;
        } else {
            maxOut = max;
        }

        if (reasonableMin && reasonableMax) {
            if (min > max) {
                maxOut = min;
                minOut = max;
            }

            else if (min == max) {
                maxOut = minOut + 100;
            }
        } else if (reasonableMin && !reasonableMax) {
            maxOut = minOut + 100;
        } else if (!reasonableMin && reasonableMax) {
            minOut = maxOut - 100;
        }

    }

    /// <summary>
    /// transforms the week commands to a hdk readable structure
    /// </summary>
    /// <param name="datapointReferences">the datapoint references</param>
    /// <param name="weekCmds">the week commands</param>
    /// <returns>a hdk readable structure used for the data point</returns>
    private static IDictionary<string, object> TimeConfigurationAndDatapointDataAsDictionary(ESFCFP1TIMESWOBJLib.ESFB_FAPTS_DPRef[] datapointReferences,
        ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd[] weekCmds) {

        var returnValue = new Dictionary<string, object>();

        double min, max;
        IDictionary<string, object> datapointReferenceEntry, weekCmdEntry, timeConfigurationEntry;


        /// datapoint references
        var datapointReferenceResultList = new List<IDictionary<string, object>>();
        /// fast access map for easy access of datapoint entries in which the week commands are inserted
        var datapointDictionary = new Dictionary<Guid, IDictionary<string, object>>();

        /// longitude, latitude
        float _astroLongitude, _astroLatitude;
        var _sunrise = DateTime.Now;
        var _sunset = DateTime.Now;
        timeConfigurationEntry = new Dictionary<string, object>();

        if (GetLocationProperties(out _astroLongitude, out _astroLatitude) && new SeltetecUtils.SunriseCalculation().CalcSunriseSunsetTimes(DateTime.Now, _astroLatitude, _astroLongitude, true, ref _sunrise, ref _sunset)) {
            timeConfigurationEntry.Add(KEY_SUNRISE_HOUR, _sunrise.Hour);
            timeConfigurationEntry.Add(KEY_SUNRISE_MIN, _sunrise.Minute);
            timeConfigurationEntry.Add(KEY_SUNRISE_SEC, _sunrise.Second);
            timeConfigurationEntry.Add(KEY_SUNSET_HOUR, _sunset.Hour);
            timeConfigurationEntry.Add(KEY_SUNSET_MIN, _sunset.Minute);
            timeConfigurationEntry.Add(KEY_SUNSET_SEC, _sunset.Second);
        }

        /// transformation loop for dp references
        foreach (var datapointReference in datapointReferences) {

            datapointReferenceEntry = new Dictionary<string, object>();
            datapointReferenceEntry.Add(KEY_DATAPOINT_SITE, datapointReference.gidDom);
            datapointReferenceEntry.Add(KEY_DATAPOINT_ITEM, datapointReference.gidItem);
            datapointReferenceEntry.Add(KEY_DATAPOINT_CHANNEL, datapointReference.wChannel);
            if ((datapointReference.bstrAltName == null) || (datapointReference.bstrAltName == string.Empty)) {
                datapointReferenceEntry.Add(KEY_DATAPOINT_SHORTNAME, datapointReference.bstrName);
            } else {
                datapointReferenceEntry.Add(KEY_DATAPOINT_SHORTNAME, datapointReference.bstrAltName);
            }

            var isMultiState = (datapointReference.wReserve2 & 1) == 1;
            datapointReferenceEntry.Add(KEY_DATAPOINT_HASUNIT, isMultiState);
            datapointReferenceEntry.Add(KEY_DATAPOINT_LONGNAME, datapointReference.bstrDescr);

            if (datapointReference.wDpType == 1) {
                datapointReferenceEntry.Add(KEY_DATAPOINT_DISPLAY_TYPE, KEY_DP_TYPE_MULTISTATE);
                datapointReferenceEntry.Add(KEY_DATAPOINT_ACCURACY, 0);
                datapointReferenceEntry.Add(KEY_DATAPOINT_MULTISTATE_TXT, datapointReference.bstrUnit0);
                datapointReferenceEntry.Add(KEY_DATAPOINT_MULTISTATE_OPTIONS, datapointReference.bstrUnit1);
            } else {
                min = 0.0; max = 100.0;
                datapointReferenceEntry.Add(KEY_DATAPOINT_DISPLAY_TYPE, KEY_DP_TYPE_ANALOG);
                if (!isMultiState) {
                    CalculateMinMaxValue(Convert.ToDouble(datapointReference.varMinValue), Convert.ToDouble(datapointReference.varMaxValue), ref min, ref max);
                    datapointReferenceEntry.Add(KEY_DATAPOINT_MIN, min);
                    datapointReferenceEntry.Add(KEY_DATAPOINT_MAX, max);
                } else {
                    datapointReferenceEntry.Add(KEY_DATAPOINT_MIN, 1);
                    datapointReferenceEntry.Add(KEY_DATAPOINT_MAX, 4);
                }
                datapointReferenceEntry.Add(KEY_DATAPOINT_ACCURACY, datapointReference.wPrecision);
                datapointReferenceEntry.Add(KEY_DATAPOINT_UNIT_TXT, datapointReference.bstrUnit);
            }


            var weekCmdResultList = new List<IDictionary<string, object>>();
            datapointReferenceEntry.Add(KEY_DATAPOINT_WEEK_CMDS, weekCmdResultList);
            datapointDictionary.Add(datapointReference.gidItem, datapointReferenceEntry);

            datapointReferenceResultList.Add(datapointReferenceEntry);
        }

        /// loop for putting commands into datapoint references
        foreach (var weekCmd in weekCmds) {
            if (datapointDictionary.TryGetValue(weekCmd.gidItem, out datapointReferenceEntry)) {
                weekCmdEntry = new Dictionary<string, object>();
                switch (weekCmd.wType) {
                    case (ushort)ESFB_FAPTSG_WeekCmdType_Enum.ESFB_FAPTSG_WEEKCMD_FIXEDTIME:
                        weekCmdEntry.Add(KEY_WEEKCMD_TYPE, (CmdType.NORMAL));
                        weekCmdEntry.Add(KEY_WEEKCMD_SUB_TYPE, 0);
                        weekCmdEntry.Add(KEY_WEEKCMD_HOUR, weekCmd.wHours);
                        weekCmdEntry.Add(KEY_WEEKCMD_MINUTE, weekCmd.wMinutes);
                        weekCmdEntry.Add(KEY_WEEKCMD_SECOND, weekCmd.wSeconds);
                        break;
                    case (ushort)ESFB_FAPTSG_WeekCmdType_Enum.ESFB_FAPTSG_WEEKCMD_TIMER_BEFORESUNRISE:
                        weekCmdEntry.Add(KEY_WEEKCMD_TYPE, (CmdType.ASTRO));
                        weekCmdEntry.Add(KEY_WEEKCMD_SUB_TYPE, 0);
                        weekCmdEntry.Add(KEY_WEEKCMD_HOUR, weekCmd.wHours);
                        weekCmdEntry.Add(KEY_WEEKCMD_MINUTE, weekCmd.wMinutes);
                        weekCmdEntry.Add(KEY_WEEKCMD_SECOND, weekCmd.wSeconds);
                        break;
                    case (ushort)ESFB_FAPTSG_WeekCmdType_Enum.ESFB_FAPTSG_WEEKCMD_TIMER_AFTERSUNSET:
                        weekCmdEntry.Add(KEY_WEEKCMD_TYPE, (CmdType.ASTRO));
                        weekCmdEntry.Add(KEY_WEEKCMD_SUB_TYPE, 1);
                        weekCmdEntry.Add(KEY_WEEKCMD_HOUR, weekCmd.wHours);
                        weekCmdEntry.Add(KEY_WEEKCMD_MINUTE, weekCmd.wMinutes);
                        weekCmdEntry.Add(KEY_WEEKCMD_SECOND, weekCmd.wSeconds);
                        break;
                }

                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER, (weekCmd.wNotAfter_Active != 0) ? true : false);
                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER + ":" + KEY_WEEKCMD_HOUR, weekCmd.wNotAfter_Hour);
                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER + ":" + KEY_WEEKCMD_MINUTE, weekCmd.wNotAfter_Minute);
                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER + ":" + KEY_WEEKCMD_SECOND, weekCmd.wNotAfter_Second);

                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE + ":" + KEY_WEEKCMD_HOUR, weekCmd.wNotBefore_Hour);
                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE + ":" + KEY_WEEKCMD_MINUTE, weekCmd.wNotBefore_Minute);
                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE + ":" + KEY_WEEKCMD_SECOND, weekCmd.wNotBefore_Second);
                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE, (weekCmd.wNotBefore_Active != 0) ? true : false);

                var weekCmdEntryDelay = weekCmd.varDelay;
                if (weekCmdEntryDelay == null) {
                    weekCmdEntryDelay = 0;
                }
                weekCmdEntry.Add(KEY_WEEKCMD_DELAY, weekCmdEntryDelay);

                if (weekCmd.wActive == 0) {
                    weekCmdEntry.Add(KEY_WEEKCMD_ENABLED, false);
                } else {
                    weekCmdEntry.Add(KEY_WEEKCMD_ENABLED, true);
                }

                weekCmdEntry.Add(KEY_WEEKCMD_DAYS, weekCmd.wDayBits);

                weekCmdEntry.Add(KEY_WEEKCMD_TIME_RELEVANT_VALUE, weekCmd.varValue);

                var weekCmdEntryRandom = weekCmd.varRandomOffset;
                if (weekCmdEntryRandom == null) {
                    weekCmdEntryRandom = 0;
                }
                weekCmdEntry.Add(KEY_WEEKCMD_OFFSET, weekCmdEntryRandom);

                (datapointReferenceEntry[KEY_DATAPOINT_WEEK_CMDS] as IList<IDictionary<string, object>>).Add(weekCmdEntry);
            }
        }

        returnValue.Add(KEY_DATAPOINT_REFERENCE, datapointReferenceResultList);
        returnValue.Add(KEY_TIME_CONFIGURATION, timeConfigurationEntry);

        return returnValue;
    }

    /// <summary>
    /// change the extracted weekcommands (revalidator) map into an cvi/UF.dll readable format
    /// </summary>
    /// <param name="astrogates"></param>
    /// <returns></returns>
    private static ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd[] GetWeekCommands(IDictionary<string, object> astrogates) {
        IList<ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd> result = new List<ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd>();
        var datapointReferences = astrogates[KEY_DATAPOINT_REFERENCE] as System.Collections.IEnumerable;
        foreach (IDictionary<string, object> dprefEntry in datapointReferences) {
            var siteUniqueId = new Guid(dprefEntry[KEY_DATAPOINT_SITE] as string);
            var datapointUniquId = new Guid(dprefEntry[KEY_DATAPOINT_ITEM] as string);
            var weekCommands = dprefEntry[KEY_DATAPOINT_WEEK_CMDS] as System.Collections.IEnumerable;
            foreach (IDictionary<string, object> weekCmdEntry in weekCommands) {
                result.Add(InvertWeekcommandFormat(weekCmdEntry, siteUniqueId, datapointUniquId));
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// transform the extracted weekcommand (revalidator) into an cvi/UF.dll readable format
    /// </summary>
    /// <param name="weekCmdEntry"></param>
    /// <param name="siteGUID"></param>
    /// <param name="datapointGUID"></param>
    /// <returns></returns>
    private static ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd InvertWeekcommandFormat(IDictionary<string, object> weekCmdEntry, Guid siteGUID, Guid datapointGUID) {
        ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd weekCommand = new ESFCFP1TIMESWOBJLib.ESFB_FAPTSG_WeekCmd();
        weekCommand.wActive = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_ENABLED]);
        weekCommand.wHours = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_HOUR]);
        weekCommand.wMinutes = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_MINUTE]);
        weekCommand.wSeconds = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_SECOND]);
        weekCommand.wDayBits = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_DAYS]);
        weekCommand.varValue = Convert.ToDouble(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_VALUE]);
        weekCommand.wNotAfter_Active = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER]);
        weekCommand.wNotAfter_Hour = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER + ":" + KEY_WEEKCMD_HOUR]);
        weekCommand.wNotAfter_Minute = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER + ":" + KEY_WEEKCMD_MINUTE]);
        weekCommand.wNotAfter_Second = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_NOTAFTER + ":" + KEY_WEEKCMD_SECOND]);
        weekCommand.wNotBefore_Active = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE]);
        weekCommand.wNotBefore_Hour = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE + ":" + KEY_WEEKCMD_HOUR]);
        weekCommand.wNotBefore_Minute = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE + ":" + KEY_WEEKCMD_MINUTE]);
        weekCommand.wNotBefore_Second = Convert.ToUInt16(weekCmdEntry[KEY_WEEKCMD_TIME_RELEVANT_NOTBEFORE + ":" + KEY_WEEKCMD_SECOND]);
        weekCommand.varDelay = Convert.ToInt32(weekCmdEntry[KEY_WEEKCMD_DELAY]);

        var astroCommandType = Convert.ToInt32(weekCmdEntry[KEY_WEEKCMD_TYPE]);
        var astroCommandSubType = Convert.ToInt32(weekCmdEntry[KEY_WEEKCMD_SUB_TYPE]);

        switch (astroCommandType) {
            case (int)CmdType.NORMAL:
                weekCommand.wType = (ushort)ESFB_FAPTSG_WeekCmdType_Enum.ESFB_FAPTSG_WEEKCMD_FIXEDTIME;
                break;
            case (int)CmdType.ASTRO:
                if (astroCommandSubType == 0) {
                    weekCommand.wType = (ushort)ESFB_FAPTSG_WeekCmdType_Enum.ESFB_FAPTSG_WEEKCMD_TIMER_BEFORESUNRISE;
                } else {
                    weekCommand.wType = (ushort)ESFB_FAPTSG_WeekCmdType_Enum.ESFB_FAPTSG_WEEKCMD_TIMER_AFTERSUNSET;
                }
                break;
        }

        weekCommand.varRandomOffset = Convert.ToInt32(weekCmdEntry[KEY_WEEKCMD_OFFSET]);
        weekCommand.gidDom = siteGUID;
        weekCommand.gidItem = datapointGUID;

        return weekCommand;
    }
}
