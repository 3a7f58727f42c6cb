/*
 * Holds the current group and mine codes, first read from the GroupCode and MineCode settings and
 * changeable at run time. It also builds full table names as catalog.owner.table from the
 * InitialCatalog and DBObjectOwner settings. The codes are static, so a change is seen by every
 * later caller in the process.
 */
using IXVOTEC.MSRP.SystemConfig;

namespace IXVOTEC.MSRP.ZipName
{
    /// <summary>
    /// 数据表全名及当前集团、矿井编码
    /// </summary>
    public static class ZipClassName
    {
        /// <summary>
        /// These initializers run on first use of the class, so a missing GroupCode or MineCode key
        /// fails there as TypeInitializationException.
        /// </summary>
        private static string m_GroupCode = MSRPBaseConfig.Instance.GetSetting("GroupCode");
        private static string m_MineCode = MSRPBaseConfig.Instance.GetSetting("MineCode");

        /// <summary>
        /// 当前集团编码
        /// </summary>
        public static string GroupCode
        {
            get { return m_GroupCode; }
            set { m_GroupCode = value; }
        }
        /// <summary>
        /// 当前矿井编码
        /// </summary>
        public static string MineCode
        {
            get { return m_MineCode; }
            set { m_MineCode = value; }
        }

        /// <summary>
        /// 数据表全名：数据库.所有者.表名
        /// </summary>
        public static string GetLayerFullName(EnumLayerName LayerName)
        {
            if (LayerName == EnumLayerName.用户表)
            {
                LayerName = EnumLayerName.UsersInfo;
            }
            // For example, CoalSeamInfo with catalog "Mine" and owner "dbo" gives
            // "Mine.dbo.CoalSeamInfo".
            return MSRPBaseConfig.Instance.SdeDBConnInfo.InitialCatalog + "."
                + MSRPBaseConfig.Instance.SdeDBConnInfo.DBObjectOwner + "." + LayerName.ToString();
        }
    }
}
