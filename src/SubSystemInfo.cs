/*
 * Loads one sub-system's settings from the SubSystemInfo table into read-only fields and derives
 * permission flags for the OIMS subclass. The database constructor selects a row by ID. A missing
 * row or an error leaves name and caption empty and IsUse false, and an error also shows a message
 * box instead of throwing. GetAllSubSystemInfoList reads every ID and builds each entry through
 * that constructor, one extra query per ID, dropping entries whose name or caption is empty, and
 * GetSubSystemIDByCaption searches that list. OMISSubSystemInfo runs the base load first and then
 * turns the loaded PowerControlModel into menu, toolbar and layer flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using IXVOTEC.MSRP.ZipName;
using IXVOTEC.MSRP.SystemConfig;

namespace IXVOTEC.OIMS.MetadataLib
{
    /// <summary>
    /// 子系统信息
    /// </summary>
    public class SubSystemInfo
    {
        /// <summary>
        /// Assigned only when the row is found, so an instance for a missing ID reports SubSystemID
        /// 0.
        /// </summary>
        protected short m_SubSystemID;              //子系统ID
        protected string m_SubSystemName;           //子系统名称
        protected string m_SubSystemCaption;        //子系统标题
        /// <summary>
        /// Stays at the enum's default value when no row is found, and OMISSubSystemInfo reads it
        /// only after the base constructor has run.
        /// </summary>
        protected EnumSubSystemPowerControlModel m_PowerControlModel;       //权限控制类型
        protected bool  m_IsUse;       //是否使用
        protected string m_Remark;      //备注
        /// <summary>
        /// The three Need flags start false and keep that value when the row is missing or the
        /// column is NULL.
        /// </summary>
        protected bool m_NeedFeatureLayer=false; //是否获取要素类图层
        protected bool m_NeedRasterLayer=false;  //是否获取格网数据图层
        protected bool m_NeedLayerVisibleControl=false;  //是否需要图层显示控制

        public SubSystemInfo(short SubSystemID)
        {
            try
            {
                // The table path joins the catalog and the object owner taken from MSRPBaseConfig.
                string strSqlTable = MSRPBaseConfig.Instance.SdeDBConnInfo.InitialCatalog + "."
                    + MSRPBaseConfig.Instance.SdeDBConnInfo.DBObjectOwner + ".SubSystemInfo";
                using (SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
                {
                    string strSqlText = "SELECT SubSystemName,SubSystemCaption,PowerControlModel,NeedFeatureLayer,NeedRasterLayer,"
                        + "NeedLayerVisibleControl,IsUse,Remark FROM " + strSqlTable + " WHERE SubSystemID=" + SubSystemID.ToString();
                    // SubSystemID is a short, so its ToString adds only digits and an optional
                    // minus sign to the SQL.
                    SqlCommand SqlCmd = new SqlCommand(strSqlText, conn);
                    conn.Open();
                    SqlDataReader SqlDR = SqlCmd.ExecuteReader();
                    if (SqlDR.Read())
                    {
                        m_SubSystemID = SubSystemID;
                        // Columns 0, 1, 2 and 6 are read without NULL checks, so a NULL there
                        // throws. The catch then blanks name and caption, while fields already
                        // assigned, such as the ID, keep their values.
                        m_SubSystemName = SqlDR.GetString(0);
                        m_SubSystemCaption = SqlDR.GetString(1);
                        // The stored integer is cast to the enum without any range check.
                        m_PowerControlModel = (EnumSubSystemPowerControlModel)SqlDR.GetInt32(2);
                        m_NeedFeatureLayer = (SqlDR.IsDBNull(3) ? false : SqlDR.GetBoolean(3));  //是否获取要素类图层
                        m_NeedRasterLayer = (SqlDR.IsDBNull(4) ? false : SqlDR.GetBoolean(4));
                        m_NeedLayerVisibleControl = (SqlDR.IsDBNull(5) ? false : SqlDR.GetBoolean(5));  //是否需要图层显示控制
                        m_IsUse = SqlDR.GetBoolean(6);
                        m_Remark = (SqlDR.IsDBNull(7) ? "" : SqlDR.GetString(7));
                    }
                    else
                    {
                        // Missing row: only name, caption and IsUse are set, so the ID, the model
                        // and Remark stay at 0, the enum default and null.
                        m_SubSystemName = "";
                        m_SubSystemCaption = "";
                        m_IsUse = false;
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                m_SubSystemName = "";
                m_SubSystemCaption = "";
                m_IsUse = false;
                // Errors are shown to the user here rather than thrown, so the caller gets an
                // instance with empty name and caption.
                System.Windows.Forms.MessageBox.Show("在读取子系统信息过程中发生错误：" + ex.Message + "，请检查系统配置文件。", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds an instance from the given values without touching the database; being internal,
        /// only this assembly can call it.
        /// </summary>
        internal SubSystemInfo(short SubSystemID, string SubSystemName, string SubSystemCaption, EnumSubSystemPowerControlModel PowerControlModel,
            bool NeedFeatureLayer, bool NeedRasterLayer, bool NeedLayerVisibleControl, bool IsUse, string Remark)
        {
            m_SubSystemID = SubSystemID;
            m_SubSystemName = SubSystemName;
            m_SubSystemCaption = SubSystemCaption;
            m_PowerControlModel = PowerControlModel;
            m_NeedFeatureLayer = NeedFeatureLayer;
            m_NeedRasterLayer = NeedRasterLayer;
            m_NeedLayerVisibleControl = NeedLayerVisibleControl;
            m_IsUse = IsUse;
            m_Remark = Remark;
        }

        //子系统ID
        public short SubSystemID
        {
            get { return m_SubSystemID; }
        }

        //子系统名称
        public string SubSystemName
        {
            get { return m_SubSystemName; }
        }

        //子系统标题
        public string SubSystemCaption
        {
            get { return m_SubSystemCaption; }
        }

        //权限控制类型
        public EnumSubSystemPowerControlModel PowerControlModel
        {
            get { return m_PowerControlModel; }
        }

        //是否获取要素类图层
        public bool NeedFeatureLayer
        {
            get { return m_NeedFeatureLayer; }
        }

        //是否获取格网数据图层
        public bool NeedRasterLayer
        {
            get { return m_NeedRasterLayer; }
        }

        //是否需要图层显示控制
        public bool NeedLayerVisibleControl
        {
            get { return m_NeedLayerVisibleControl; }
        }

        //是否使用
        public bool IsUse
        {
            get { return m_IsUse; }
        }

        //备注
        public string Remark
        {
            get { return m_Remark; }
        }

        /// <summary>
        /// 获取系统中所有已经存在的子系统信息
        /// </summary>
        /// <returns></returns>
        public static List<SubSystemInfo> GetAllSubSystemInfoList()
        {
            List<SubSystemInfo> retList = new List<SubSystemInfo>();
            try
            {
                using (SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
                {
                    // Built with SdeServiceInfo.SdeLayerOwner, while the per-ID constructor uses
                    // SdeDBConnInfo.DBObjectOwner, so each ID read here is loaded again through
                    // that other path.
                    string strSqlTable = MSRPBaseConfig.Instance.SdeDBConnInfo.InitialCatalog + "."
                        + MSRPBaseConfig.Instance.SdeServiceInfo.SdeLayerOwner + ".SubSystemInfo";
                    string strSqlText = "SELECT SubSystemID FROM " + strSqlTable;

                    SqlCommand SqlCmd = new SqlCommand(strSqlText, conn);
                    conn.Open();
                    SqlDataReader SqlDR = SqlCmd.ExecuteReader();
                    while (SqlDR.Read())
                    {
                        // GetInt16 needs a smallint column. Each constructor call opens its own
                        // connection, so the reader on this connection can stay open meanwhile.
                        short SubSystemID = SqlDR.GetInt16(0);
                        SubSystemInfo CurSubSysInfo = new SubSystemInfo(SubSystemID);
                        // Entries whose load failed or found no row have empty name and caption
                        // and are left out, as is any entry with either of the two empty.
                        if ((CurSubSysInfo.SubSystemName != "") && (CurSubSysInfo.SubSystemCaption != ""))
                            retList.Add(CurSubSysInfo);
                    }

                    conn.Close();
                    return retList;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取子系统列表出错:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 根据标题获取系统ID,如果未找到该子系统，则返回-1
        /// </summary>
        /// <param name="SystemCaption"></param>
        /// <returns></returns>
        public static short GetSubSystemIDByCaption(string SystemCaption)
        {
            // Reloads the whole list from the database on each call and compares captions with ==,
            // which is exact and case-sensitive; the first match wins, and -1 means none matched.
            List<SubSystemInfo> retList = GetAllSubSystemInfoList();
            for(int iIndex=0;iIndex<retList.Count;iIndex++)
            {
                SubSystemInfo CurSubSys = retList[iIndex];
                if (CurSubSys.SubSystemCaption == SystemCaption)
                {
                    return CurSubSys.SubSystemID;
                }
            }
            return -1;
        }

    }

    /// <summary>
    /// OIMS子系统对象
    /// </summary>
    public class OMISSubSystemInfo : SubSystemInfo
    {
        /// <summary>
        /// 菜单栏权限
        /// </summary>
        public Boolean IsHaveMenuPower
        {
            get { return m_isHaveMenuPower; }
        }

        /// <summary>
        /// 工具栏权
        /// </summary>
        public Boolean IsHaveToolBarPower
        {
            get { return m_isHaveToolBarPower; }
        }

        /// <summary>
        /// 图层权限
        /// </summary>
        public Boolean IsHaveLayerPower
        {
            get { return m_isHaveLayerPower; }
        }

        /// <summary>
        /// Set only by FunGetPower during construction.
        /// </summary>
        private Boolean m_isHaveMenuPower = false;
        private Boolean m_isHaveToolBarPower = false;
        private Boolean m_isHaveLayerPower = false;

        /// <summary>
        /// The base constructor finishes the database load before FunGetPower reads
        /// m_PowerControlModel.
        /// </summary>
        public OMISSubSystemInfo(Int16 SubSysID) : base(SubSysID)
        {
            FunGetPower();
        }

        /// <summary>
        /// 确定3种权限的有效性
        /// </summary>
        private void FunGetPower()
        {
            //图层权限控制
            if (m_PowerControlModel == EnumSubSystemPowerControlModel.LayerPowerControl)
            {
                // Each model value turns on a fixed subset of the three flags, and a value matched
                // by none of the branches keeps all three false.
                m_isHaveLayerPower = true;
            }
            //菜单图层权限控制
            else if (m_PowerControlModel == EnumSubSystemPowerControlModel.MenuLayerPowerControl)
            {
                m_isHaveLayerPower = true;
                m_isHaveMenuPower = true;
            }
            //菜单权限控制
            else if (m_PowerControlModel == EnumSubSystemPowerControlModel.MenuPowerControl)
            {
                m_isHaveMenuPower = true;
            }
            //菜单工具栏图层权限控制
            else if (m_PowerControlModel == EnumSubSystemPowerControlModel.MenuToolbarLayerPowerControl)
            {
                // MenuToolbarLayerPowerControl is the only model that sets all three flags.
                m_isHaveMenuPower = true;
                m_isHaveLayerPower = true;
                m_isHaveToolBarPower = true;
            }
            //菜单工具栏权限控制
            else if (m_PowerControlModel == EnumSubSystemPowerControlModel.MenuToolbarPowerControl)
            {
                m_isHaveMenuPower = true;
                m_isHaveToolBarPower = true;
            }
            //工具栏图层权限控制
            else if (m_PowerControlModel == EnumSubSystemPowerControlModel.ToolbarLayerPowerControl)
            {
                m_isHaveLayerPower = true;
                m_isHaveToolBarPower = true;
            }
            else if (m_PowerControlModel == EnumSubSystemPowerControlModel.ToolbarPowerControl)
            {
                m_isHaveToolBarPower = true;
            }
        }
    }
}
