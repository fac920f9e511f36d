/*
 * Settings bound from configuration and the static holders that the API controllers fill from
 * them. ProductConfig and LogConfig copy their options into static members when they are
 * constructed, so the values last constructed are the ones every reader in the process sees.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Options;
using eTools.Common.Entities;

namespace eTools.Common.Entities
{
    public class ProductSetting
    {
        public string ApiRootService { get; set; }
    }

    public class LogSetting
    {
        public string LogPath { get; set; }
        public bool EnabledLogging { get; set; }
        public bool Eventloger { get; set; }
    }

    /// <summary>
    /// Carries two lists of different types together in one object.
    /// </summary>
    public class CollectiveObject<T1, T2>
    {
        public List<T1> FirstObj { get; set; }
        public List<T2> SecondObj { get; set; }
    }
}

namespace etools.Common.Data
{
    public class ProductConfig
    {
        public static string ApiRootService { get; set; }

        public ProductConfig(IOptions<ProductSetting> productSetting)
        {
            // Overwrites the value shared by all code in the process each time an instance is
            // created.
            ApiRootService = productSetting.Value.ApiRootService;
        }
    }

    public class LogConfig
    {
        /// <summary>
        /// Private, so it can only be read through GetLogPath. It is null until a LogConfig has
        /// been constructed.
        /// </summary>
        private static string LogPath;
        public static bool EnabledLogging { get; set; }
        public static bool Eventloger { get; set; }

        public LogConfig(IOptions<LogSetting> logSetting)
        {
            LogPath = logSetting.Value.LogPath;
            EnabledLogging = logSetting.Value.EnabledLogging;
            Eventloger = logSetting.Value.Eventloger;
        }

        public static string GetLogPath()
        {
            return LogPath;
        }
    }
}
