/*
 * Reads key=value settings from MSRPBaseConfig.ini in the application's base directory once, when
 * the singleton is first touched. From them it builds a SqlClient connection string and fills two
 * small info objects that other code reads through Instance. GetSetting hands out raw values, and
 * ZipClassName uses it for the group and mine codes. A missing file or a missing key read here
 * makes construction throw.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;

namespace IXVOTEC.MSRP.SystemConfig
{
    /// <summary>
    /// 系统基本配置：读取程序目录下的 MSRPBaseConfig.ini（每行 键=值，分号开头为注释）
    /// </summary>
    public class MSRPBaseConfig
    {
        /// <summary>
        /// Built by a static initializer, so the file is read during type initialization, and a
        /// failure there makes every later use of Instance throw TypeInitializationException.
        /// </summary>
        private static MSRPBaseConfig m_Instance = new MSRPBaseConfig();
        private string m_MSRPSdeDBConnString;
        private SdeDBConnInfo m_SdeDBConnInfo = new SdeDBConnInfo();
        private SdeServiceInfo m_SdeServiceInfo = new SdeServiceInfo();
        /// <summary>
        /// Keys ignore case, so a line "server=db1" answers GetSetting("Server"); a later line with
        /// the same key overwrites an earlier one.
        /// </summary>
        private Dictionary<string, string> m_Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static MSRPBaseConfig Instance
        {
            get { return m_Instance; }
        }
        /// <summary>
        /// 数据库连接字符串（SqlClient）
        /// </summary>
        public string MSRPSdeDBConnString
        {
            get { return m_MSRPSdeDBConnString; }
        }
        public SdeDBConnInfo SdeDBConnInfo
        {
            get { return m_SdeDBConnInfo; }
        }
        public SdeServiceInfo SdeServiceInfo
        {
            get { return m_SdeServiceInfo; }
        }

        private MSRPBaseConfig()
        {
            foreach (string strLine in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MSRPBaseConfig.ini")))
            {
                // The split is at the first '=', so values may contain '=': "Password=a=b" gives
                // key Password and value "a=b". nIndex > 0 skips lines with no '=' and lines that
                // start with '='.
                int nIndex = strLine.IndexOf('=');
                if (nIndex > 0 && !strLine.TrimStart().StartsWith(";"))
                    m_Settings[strLine.Substring(0, nIndex).Trim()] = strLine.Substring(nIndex + 1).Trim();
            }
            SqlConnectionStringBuilder pBuilder = new SqlConnectionStringBuilder();
            // SqlClient's host,port form: Server=db1 and Port=1433 give "db1,1433".
            pBuilder.DataSource = GetSetting("Server") + "," + GetSetting("Port");
            pBuilder.InitialCatalog = GetSetting("InitialCatalog");
            pBuilder.UserID = GetSetting("UserID");
            pBuilder.Password = GetSetting("Password");
            m_MSRPSdeDBConnString = pBuilder.ConnectionString;
            // The same catalog name is reused by ZipClassName as the first part of every full
            // table name.
            m_SdeDBConnInfo.InitialCatalog = GetSetting("InitialCatalog");
            m_SdeDBConnInfo.DBObjectOwner = GetSetting("DBObjectOwner");
            m_SdeServiceInfo.SdeLayerOwner = GetSetting("SdeLayerOwner");
        }

        /// <summary>
        /// 配置文件中某项的值
        /// </summary>
        internal string GetSetting(string strKey)
        {
            // There is no default: a key absent from the file throws KeyNotFoundException.
            return m_Settings[strKey];
        }
    }

    /// <summary>
    /// 数据库连接信息
    /// </summary>
    public class SdeDBConnInfo
    {
        public string InitialCatalog { get; set; }
        public string DBObjectOwner { get; set; }
    }

    /// <summary>
    /// 空间数据服务信息
    /// </summary>
    public class SdeServiceInfo
    {
        public string SdeLayerOwner { get; set; }
    }
}
