/*
 * Holds a process-wide product system ID in a static field that starts at 0 and that any caller
 * can read or replace.
 */
using System;

namespace IXVOTEC.OIMS.MetadataLib
{
    public class PubSysInfo
    {
        public PubSysInfo()
        {

        }

        private static Int16 m_SysID = 0;
        /// <summary>
        /// 产品系统ID
        /// </summary>
        public static Int16 ProSystemID
        {
            get { return PubSysInfo.m_SysID; }
            set { PubSysInfo.m_SysID = value; }
        }
    }
}
