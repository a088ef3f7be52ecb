using System;
using System.Configuration;
using System.Linq;
using System.Web.Configuration;
using log4net;

/// <summary>
/// 配置文件管理類。
/// </summary>
internal sealed class ConfigurationMigrator
{
    /// <summary>
    /// 默認的日誌工具。
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(ConfigurationMigrator));

    /// <summary>
    /// 配置類。
    /// </summary>
    private Configuration configuration;

    /// <summary>
    /// 默認配置集。
    /// </summary>
    private MigrationStep[] migrationSteps = new MigrationStep[2];

    /// <summary>
    /// 初始化類的新實例。
    /// </summary>
    internal ConfigurationMigrator()
    {
        // Opens the root web.config of the running application; edits stay in memory until
        // SaveConfiguration writes them.
        this.configuration = WebConfigurationManager.OpenWebConfiguration("~");

        // Step n raises the stored version from n to n + 1, so each array index must match the
        // version its step starts from.
        this.migrationSteps[0] = delegate
        {
            this.TryAddSetting("AutoRecompleteMinLength", "0");
            this.TryAddSetting("AutoRecompleteMaxObjects", "20");
        };

        this.migrationSteps[1] = delegate
        {
            this.TryAddSetting("ResetPasswordKey", "<reset-password-key>");
            this.TryAddSetting("DefaultUserPassword", "<default-user-password>");
        };
    }

    /// <summary>
    /// 遷移步驟委托。
    /// </summary>
    private delegate void MigrationStep();

    /// <summary>
    /// 保存修改的配置文件信息。
    /// </summary>
    internal void SaveConfiguration()
    {
        configuration.Save();
    }

    /// <summary>
    /// 寫入全局設定值。
    /// </summary>
    /// <param name="key">關鍵字。</param>
    /// <param name="value">設定值。</param>
    /// <returns>是否成功。</returns>
    internal bool TryAddSetting(string key, string value)
    {
        bool result = false;

        // An existing key is overwritten with the new value, so rerunning a step resets it.
        if (configuration.AppSettings.Settings.AllKeys.Contains(key))
        {
            result = TryUpdateSetting(key, value);
        }
        else
        {
            try
            {
                configuration.AppSettings.Settings.Add(key, value);
                result = true;
            }
            catch (Exception e)
            {
                Log.Info(e.Message);
            }
        }

        return result;
    }

    /// <summary>
    /// 更改全局設定值。
    /// </summary>
    /// <param name="key">關鍵字。</param>
    /// <param name="value">設定值。</param>
    /// <returns>是否成功。</returns>
    internal bool TryUpdateSetting(string key, string value)
    {
        bool result = false;

        try
        {
            // A missing key makes this throw; the error is logged and false is returned.
            configuration.AppSettings.Settings[key].Value = value;
            result = true;
        }
        catch (Exception e)
        {
            Log.Info(e.Message);
        }

        return result;
    }

    /// <summary>
    /// 查詢全局設定值。
    /// </summary>
    /// <param name="key">關鍵字。</param>
    /// <returns>設定值，如果失敗返回null。</returns>
    internal string GetSettingValue(string key)
    {
        string result = null;

        try
        {
            result = configuration.AppSettings.Settings[key].Value;
        }
        catch (Exception e)
        {
            Log.Info(e.Message);
        }

        return result;
    }

    /// <summary>
    /// 設置默認的配置。
    /// </summary>
    internal void MigrateSettings()
    {
        int step;
        bool needsUpdate;

        //得到主版本
        int intCfgVersion = 0;
        //是否更新默認配置
        needsUpdate = false;

        try
        {
            // A missing key throws and a non-numeric value parses as 0, so both leave
            // intCfgVersion at 0 and every step runs; a stored 1 runs only step 1.
            int.TryParse(configuration.AppSettings.Settings["CfgVersionMajor"].Value, out intCfgVersion);
            needsUpdate = intCfgVersion < 2;
        }
        catch (Exception e)
        {
            needsUpdate = true;
            Log.Debug("bu" + e.Message);
        }

        if (needsUpdate)
        {
            // The version is written before the steps run, and a failing step is only logged, so
            // the save still records version 2.
            TryAddSetting("CfgVersionMajor", 2.ToString());

            //設置默認值
            for (step = intCfgVersion; step < 2; step++)
            {
                try
                {
                    this.migrationSteps[step].Invoke();
                }
                catch (Exception e)
                {
                    Log.Debug("buw" + e.Message);
                }
            }

            // Nothing is written when the stored version is already 2 or higher.
            SaveConfiguration();
        }
    }
}
