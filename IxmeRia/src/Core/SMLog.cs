using System;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;

namespace IxmeRia.Core
{
    //Manages Logging.  Component must lock every instance of code calling logger functions
    public class SMLog
    {
        /// <summary>
        /// Neither the flag nor the configuration is synchronized, so callers must hold a lock or
        /// two threads may configure log4net at once.
        /// </summary>
        private static bool init = false;
        private static ILog log;

        /// <summary>
        /// This function is the entry point for the SDK Logging. Each instance that calls
        ///  SMLog must have a lock() statement before calling this function. 
        /// </summary>
        public static ILog GetLogger(Type name)
        {
            if (!init)
            {
                init = true;

                // The config file path is relative, so it resolves against the process's current
                // directory and not the assembly's location.
                XmlConfigurator.Configure(new System.IO.FileInfo("ixmeRia.log.config"));
                
                
                log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            }

            return LogManager.GetLogger(name);
        }


        /// <summary>
        /// This function is the entry point for the SDK Logging. Each instance that calls
        ///  SMLog must have a lock() statement before calling this function. 
        /// </summary>
        public static ILog InitLogger(Type name, string path)
        {
            // Only the first call of either method configures logging. Later calls ignore path and
            // just return a logger.
            if (!init)
            {
                init = true;

                // path is concatenated directly, so it must end with a directory separator. For
                // example, "C:\\logs\\" gives "C:\\logs\\ixmeRia.log.config".
                XmlConfigurator.Configure(new System.IO.FileInfo(path + "ixmeRia.log.config"));
                if (!String.IsNullOrEmpty(path))
                {
                    ChangeLogFilePath(path);
                }

                log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

                log.Info("IxmeRia log is initialized");

                Assembly sdk = Assembly.GetExecutingAssembly();
                if (sdk != null)
                {
                    log.Info("IxmeRia loaded from " + sdk.Location);
                }
            }

            return LogManager.GetLogger(name);
        }

        private static bool ChangeLogFilePath(string NewFilePath)
        {

            foreach (IAppender ap in LogManager.GetRepository().GetAppenders())
            {
                if (ap is FileAppender)
                {
                    FileAppender fa = (FileAppender)ap;
                    // Only the first FileAppender found is redirected. ActivateOptions is required
                    // for the new file name to take effect.
                    fa.File = NewFilePath + @"IxmeRia.log";
                    fa.ActivateOptions();
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns the Path to configure IxmeRia log file
        /// </summary>
        private static String GetAppDir()
        {
            String sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            sPath = sPath + @"\CalbeNia\IxmeRia";
            return sPath;
        }
    }
}
