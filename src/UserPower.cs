/*
 * Reads and writes employee rows, group permission rows and a menu tree in a SQL Server database.
 * Every method opens its own SqlConnection from the configured connection string and targets a
 * table named by ZipClassName.GetLayerFullName. EmployeeBaseInfo loads one employee by code when
 * it is built. Its SaveObj later issues an UPDATE or an INSERT, depending on a new-record flag
 * that also decides whether the code can still change. UserPowerBaseItemInfo describes one
 * permission of a group, identified by a menu ID, toolbar command ID or layer, depending on its
 * type, and can insert, delete or look for its row. GroupPowerManager reads all rows of one group
 * into a DataTable once and splits them by type into three collections keyed by
 * UserPowerBaseItemInfo.FunGetPowerKey. SystemMenuItem builds a menu tree by recursion, with each
 * child's ID being its parent's ID plus two characters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using IXVOTEC.MSRP.ZipName;
using IXVOTEC.MSRP.SystemConfig;
using IXVOTEC.OIMS.MetadataLib;

namespace IXVOTEC.OIMS.MetadataLib
{
    /// <summary>
    /// 获取某个员工基础信息
    /// </summary>
    public class EmployeeBaseInfo : IOMISDbDataObj
    {
        /// <summary>
        /// 员工编码
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("员工编码")]
        public string EmployeeCode
        {
            get
            {
                return m_EmployeeCode;
            }
            set
            {
                // The code can change only while the object is marked as a new record. On a loaded
                // record the assignment is silently ignored, so UPDATE and DELETE keep using the
                // code the object was built with.
                if (m_IsCreateNew)
                {
                    m_EmployeeCode = value;
                }
            }
        }
        /// <summary>
        /// 员工性别
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("员工性别")]
        public Sex EmployeeSex
        {
            get
            {
                // Casting the stored integer back to Sex does not check it against the enum's
                // members, so any number read from the Sex column is returned as is.
                return (Sex)m_Sex;
            }
            set
            {
                m_Sex = (int)value;
            }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("员工名称")]
        public string EmployeeName
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        /// <summary>
        /// 头衔
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("头衔")]
        public string EmployeeTitle
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
            }
        }
        /// <summary>
        /// 所属部门编码
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("所属部门编码")]
        public string EmployeeDeptCode
        {
            get
            {
                return m_DeptCode;
            }
            set
            {
                m_DeptCode = value;
            }
        }
        /// <summary>
        /// 员工在部门中序号
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("部门中序号")]
        public int EmployeeOrderInDept
        {
            get
            {
                return m_OrderInDept;
            }
            set
            {
                m_OrderInDept = value;
            }
        }
        /// <summary>
        /// 出生年月 
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("出生年月")]
        public DateTime EmployeeBirthDay
        {
            get
            {
                return m_BirthDay;
            }
            set
            {
                m_BirthDay = value;
            }
        }
        /// <summary>
        /// 开始工作日期 
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("开始工作日期")]
        public DateTime EmployeeBeginWorkDay
        {
            get
            {
                return m_BeginWorkDay;
            }
            set
            {
                m_BeginWorkDay = value;
            }
        }
        /// <summary>
        /// 受教育程度
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("受教育程度")]
        public int EmployeeEducation
        {
            get
            {
                return m_Education;
            }
            set
            {
                m_Education = value;
            }
        }
        /// <summary>
        /// 电话
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("联系电话")]
        public string EmployeeTelephone
        {
            get
            {
                return m_MobileTel;
            }
            set
            {
                m_MobileTel = value;
            }
        }
        /// <summary>
        /// 家庭电话
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("家庭电话")]
        public string EmpolyeeHomeTel
        {
            get
            {
                return m_HomeTel;
            }
            set
            {
                m_HomeTel = value;
            }
        }
        /// <summary>
        /// 地址
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("家庭住址")]
        public string EmpolyeeAddress
        {
            get
            {
                return m_ConnTecAddress;
            }
            set
            {
                m_ConnTecAddress = value;
            }
        }
        #region 员工基本信息属性变量定义
        protected string m_EmployeeCode = "";
        protected int m_Sex = 0;
        protected string m_Name = "";
        protected string m_Title = "";
        protected string m_DeptCode = "";
        protected int m_OrderInDept = 0;
        /// <summary>
        /// new DateTime() is DateTime.MinValue, and both dates keep that value when nothing is
        /// loaded or the column is NULL.
        /// </summary>
        protected DateTime m_BirthDay = new DateTime();
        protected DateTime m_BeginWorkDay = new DateTime();
        protected int m_Education = 0;
        protected string m_MobileTel = "";
        protected string m_HomeTel = "";
        protected string m_ConnTecAddress = "";
        /// <summary>
        /// When false, the object stands for an existing row: SaveObj updates it and EmployeeCode
        /// is read-only. When true, SaveObj inserts. The parameterless constructor and the
        /// two-argument constructor with true are the ways to start as new.
        /// </summary>
        protected Boolean m_IsCreateNew = false;
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        public EmployeeBaseInfo()
        {
            // Starts as a new record with an empty code, so EmployeeCode must be set before
            // SaveObj, or the insert writes an empty code.
            m_IsCreateNew = true;
        }
        /// <summary>
        /// 构造函数带员工编码参数，介绍员工基础信息
        /// </summary>
        /// <param name="EmployeeCode"></param>
        public EmployeeBaseInfo(string EmployeeCode)
        {
            // The flag keeps its default false, so this object saves by UPDATE. If no row has this
            // code, the read loop never runs, the fields keep their defaults and no error is
            // raised.
            m_EmployeeCode = EmployeeCode;
            // FunGetEmpolyeeBaseInfo is virtual and called from a constructor, so an override runs
            // before any subclass constructor body has set that subclass's fields.
            FunGetEmpolyeeBaseInfo(m_EmployeeCode);
        }
        /// <summary>
        /// 构造函数带员工编码参数，指定是否新建一个记录
        /// </summary>
        /// <param name="EmployeeCode"></param>
        /// <param name="isCreateNew"></param>
        public EmployeeBaseInfo(string EmployeeCode,bool isCreateNew)
        {
            m_EmployeeCode = EmployeeCode;
            // With isCreateNew true the database is not read, and EmployeeCode stays settable
            // until the first successful save.
            m_IsCreateNew = isCreateNew;
            if (!m_IsCreateNew)
            {
                FunGetEmpolyeeBaseInfo(m_EmployeeCode);
            }
        }
        /// <summary>
        /// 更改或者建立新的员工信息记录
        /// </summary>
        public void SaveObj()
        {
            // The UPDATE's affected-row count is not checked, so saving a loaded object whose row
            // has since been deleted changes nothing and reports nothing.
            if (!m_IsCreateNew)
            {
                ModifyThisObj();
            }
            else
            {
                CreateNewObj();
                // The flag flips only after a successful insert; a failure is thrown to the
                // caller and the next save tries the insert again.
                m_IsCreateNew = false;
            }
        }
        /// <summary>
        /// 删除当前记录
        /// </summary>
        public  void DeleteObj()
        {
            try
            {
                // Removes every row whose EmployeeCode equals the current code. The new-record
                // flag is left unchanged, so a later SaveObj on this object still tries an UPDATE.
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
                string strCommand = "DELETE FROM " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_EmployeeCode) +
                    " WHERE EmployeeCode=@EmployeeCode";
                // The using block disposes the connection even when ExecuteNonQuery throws; the
                // explicit Close only runs on the success path.
                using (conn)
                {
                    cmd.CommandText = strCommand;
                    cmd.Parameters.AddWithValue("@EmployeeCode", m_EmployeeCode ?? "");
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                // Every failure, from opening the connection to executing the command, reaches the
                // caller as a plain Exception with a prefixed message and the original as
                // InnerException.
                throw new Exception("员工对象在删除过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 得到员工基本基本信息
        /// </summary>
        /// <param name="strEmployeeCode"></param>
        protected virtual void FunGetEmpolyeeBaseInfo(string strEmployeeCode)
        {
            try
            {
                // The loop copies each matching row over the fields in turn, so if several rows
                // share the code the last one read wins, and with none the defaults stay.
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
                string sql = "SELECT * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_EmployeeCode) +
                    " WHERE EmployeeCode=@EmployeeCode";
                using (conn)
                {
                    cmd.CommandText = sql;
                    cmd.Parameters.AddWithValue("@EmployeeCode", strEmployeeCode ?? "");
                    conn.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Convert.ToInt32 throws InvalidCastException on a NULL Sex, OrderInDept
                        // or Education value. The catch below turns that into a wrapped read error
                        // that escapes the constructor.
                        m_Sex = Convert.ToInt32(dr["Sex"]);
                        // The string columns use ToString, which gives an empty string for NULL,
                        // so these fields never become null from a read.
                        m_Name = dr["Name"].ToString();
                        m_Title = dr["Title"].ToString();
                        m_DeptCode = dr["DeptCode"].ToString();
                        m_OrderInDept = Convert.ToInt32(dr["OrderInDept"]);
                        // A NULL date keeps the default date.
                        if (dr["BirthDay"] != DBNull.Value)
                            m_BirthDay = (DateTime)dr["BirthDay"];
                        if (dr["BeginWorkDay"] != DBNull.Value)
                            m_BeginWorkDay = (DateTime)dr["BeginWorkDay"];
                        m_Education = Convert.ToInt32(dr["Education"]);
                        m_MobileTel = dr["MobileTel"].ToString();
                        m_HomeTel = dr["HomeTel"].ToString();
                        // The Address column fills m_ConnTecAddress, which the EmpolyeeAddress
                        // property exposes.
                        m_ConnTecAddress = dr["Address"].ToString();
                    }
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("员工对象在读取过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 改变一个已经存在的员工信息资料
        /// </summary>
        protected virtual void ModifyThisObj()
        {
            try
            {
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
                // Sex, OrderInDept and Education are integers written into the SQL text with
                // ToString; the string and date values are sent as parameters.
                string strCommand = "UPDATE " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_EmployeeCode) +
                    " SET Sex=" + m_Sex.ToString() + ",Name=@Name" +
                    ",Title=@Title,DeptCode=@DeptCode,OrderInDept=" + m_OrderInDept.ToString() +
                    ",BirthDay=@BirthDay,BeginWorkDay=@BeginWorkDay,Education=" +
                    m_Education.ToString() + ",MobileTel=@MobileTel" +
                    ",HomeTel=@HomeTel,Address=@Address" +
                    " WHERE EmployeeCode=@EmployeeCode";
                using (conn)
                {
                    cmd.CommandText = strCommand;
                    cmd.Parameters.AddWithValue("@Name", m_Name ?? "");
                    cmd.Parameters.AddWithValue("@Title", m_Title ?? "");
                    cmd.Parameters.AddWithValue("@DeptCode", m_DeptCode ?? "");
                    // Both dates are sent as DateTime.ToString() text in the current culture, not
                    // as DateTime values, so the server converts the string. An unloaded date goes
                    // as the text of DateTime.MinValue.
                    cmd.Parameters.AddWithValue("@BirthDay", m_BirthDay.ToString());
                    cmd.Parameters.AddWithValue("@BeginWorkDay", m_BeginWorkDay.ToString());
                    cmd.Parameters.AddWithValue("@MobileTel", m_MobileTel ?? "");
                    cmd.Parameters.AddWithValue("@HomeTel", m_HomeTel ?? "");
                    cmd.Parameters.AddWithValue("@Address", m_ConnTecAddress ?? "");
                    // The WHERE code is the one loaded or given at construction, because the
                    // EmployeeCode setter ignores changes once the object is not new.
                    cmd.Parameters.AddWithValue("@EmployeeCode", m_EmployeeCode ?? "");
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("员工对象在修改过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 建立一个新的员工信息记录
        /// </summary>
        protected virtual void CreateNewObj()
        {
            try
            {
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
                // The column list and the VALUES list are in the same order. Sex, OrderInDept and
                // Education are inlined as integers, as in the update, and the rest are
                // parameters.
                string strCommand = "INSERT INTO " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_EmployeeCode) +
                    "(EmployeeCode,Sex,Name,Title,DeptCode,OrderInDept,BirthDay,BeginWorkDay,Education,MobileTel,HomeTel,Address)VALUES("
                    + "@EmployeeCode," + m_Sex.ToString() + ",@Name,@Title" +
                    ",@DeptCode," + m_OrderInDept.ToString() + ",@BirthDay" +
                    ",@BeginWorkDay," + m_Education.ToString() + "," +
                    "@MobileTel,@HomeTel,@Address)";
                using (conn)
                {
                    cmd.CommandText = strCommand;
                    cmd.Parameters.AddWithValue("@EmployeeCode", m_EmployeeCode ?? "");
                    cmd.Parameters.AddWithValue("@Name", m_Name ?? "");
                    cmd.Parameters.AddWithValue("@Title", m_Title ?? "");
                    cmd.Parameters.AddWithValue("@DeptCode", m_DeptCode ?? "");
                    cmd.Parameters.AddWithValue("@BirthDay", m_BirthDay.ToString());
                    cmd.Parameters.AddWithValue("@BeginWorkDay", m_BeginWorkDay.ToString());
                    cmd.Parameters.AddWithValue("@MobileTel", m_MobileTel ?? "");
                    cmd.Parameters.AddWithValue("@HomeTel", m_HomeTel ?? "");
                    cmd.Parameters.AddWithValue("@Address", m_ConnTecAddress ?? "");
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("员工对象在创建过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 获取所有员工编码集
        /// </summary>
        /// <returns></returns>
        public static List<string> FunGetAllEmployeeCode()
        {
            try
            {
                // Any error, including a failed connection, yields an empty list. Callers cannot
                // tell a failure from an empty table.
                List<string> listEmpCode = new List<string>(0);
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
                using (conn)
                {
                    // There is no ORDER BY, so the codes arrive in whatever order the server
                    // returns them.
                    cmd.CommandText = "SELECT EmployeeCode FROM " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_EmployeeCode);
                    conn.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        listEmpCode.Add(dr["EmployeeCode"].ToString());
                    }
                    conn.Close();
                }
                return listEmpCode;
            }
            catch
            {
                return new List<string>(0);
            }
        }
        /// <summary>
        /// 获取所有员工基础信息
        /// </summary>
        /// <returns></returns>
        public static SortedList<string, EmployeeBaseInfo> FunGetAllEmplyeeInfo()
        {
            try
            {
                // Uses one connection for the code list, then one more query per employee through
                // the one-argument constructor, so the cost grows with the number of employees.
                SortedList<string, EmployeeBaseInfo> listEmp = new SortedList<string, EmployeeBaseInfo>(0);
                foreach (string strCode in FunGetAllEmployeeCode())
                {
                    // SortedList.Add throws on a duplicate key. With codes "A", "B", "A", the
                    // second Add("A") throws, the catch runs, and the whole result is empty. A
                    // single employee that fails to load also empties the result.
                    listEmp.Add(strCode, new EmployeeBaseInfo(strCode));
                }
                return listEmp;
            }
            catch
            {
                return new SortedList<string, EmployeeBaseInfo>(0);
            }
        }
    }
    /// <summary>
    /// 操作用户权限基类
    /// </summary>
    public class UserPowerBaseItemInfo
    {
        #region 属性定义
        /// <summary>
        /// 分组ID
        /// </summary>
        public string PowerGroupID
        {
            set {
                // These identity setters work only while m_IsCreateNew is true. The field starts
                // true and no method of this class clears it.
                if (m_IsCreateNew)
                {
                    m_GroupID = value;
                }
            }
            get {
                return m_GroupID;
            }
        }
        /// <summary>
        /// 权限类型
        /// </summary>
        public enuPowerType PowerType
        {
            set
            {
                if (m_IsCreateNew)
                {
                    m_PowType = value;
                }
            }
            get
            {
                return m_PowType;
            }
        }
        /// <summary>
        /// 菜单ID
        /// </summary>
        public string MenuID
        {
            set
            {
                if (m_IsCreateNew)
                {
                    m_MenuID = value;
                }
            }
            get
            {
                return m_MenuID;
            }
        }
        /// <summary>
        /// 图层自定义名称
        /// </summary>
        public string LayerCustomName
        {
            set
            {
                if (m_IsCreateNew)
                {
                    m_LayerCustomName = value;
                }
            }
            get
            {
                return m_LayerCustomName;
            }
        }
        /// <summary>
        /// 图层是否是公共图层
        /// </summary>
        public bool LayerIsPublic
        {
            set
            {
                if (m_IsCreateNew)
                {
                    m_LayerIsPublic = value;
                }
            }
            get
            {
                return m_LayerIsPublic;
            }
        }
        /// <summary>
        /// 工具条ID
        /// </summary>
        public string ToolID
        {
            // ToolID is stored in m_CmdID, which the insert, delete and existence check write or
            // match as the CmdID column.
            set
            {
                if (m_IsCreateNew)
                {
                    m_CmdID = value;
                }
            }
            get
            {
                return m_CmdID;
            }
        }
        /// <summary>
        /// 此项记录的执行日期
        /// </summary>
        public DateTime RegisterDate
        {
            set { m_RegisterDate = value; }
            get { return m_RegisterDate; }
        }
        /// <summary>
        /// 权限关键字
        /// </summary>
        public string ProPowerKey
        {
            // ProPowerKey is a plain stored value. FunGetPowerKey computes its key from other
            // fields and neither reads nor updates this one.
            set { m_PowerKey = value; }
            get { return m_PowerKey; }
        }
        /// <summary>
        /// 子系统ID
        /// </summary>
        public string ProSubSysID
        {
            set { m_SubSysID = value; }
            get { return m_SubSysID; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set { m_Remark = value; }
            get { return m_Remark; }
        }
        #endregion
        #region 变量定义
        protected string m_GroupID = "";    //分组ID
        protected enuPowerType m_PowType = enuPowerType.NoPow;  //权限类型
        protected string m_CmdID = "";  //工具条命令ID
        protected string m_MenuID = "";     //菜单ID
        protected string m_LayerCustomName = "";    //图层自定义名称
        protected bool m_LayerIsPublic = false;   //图层是否是公共图层
        /// <summary>
        /// FunCreatePower ignores this default and writes the date returned by
        /// OIMSAPI.FunGetServerCurrentDate, so this value is kept only in memory unless a caller
        /// sets it.
        /// </summary>
        protected DateTime m_RegisterDate = new DateTime(1900,01,01);  //记录的执行日期
        /// <summary>
        /// No property of this class sets the register ID, so FunCreatePower writes an empty
        /// RegisterID unless a subclass assigns the field.
        /// </summary>
        protected string m_RegisterID = "";     //登记人
        protected string m_Remark = "";         //备注
        protected bool m_IsCreateNew = true;    //是否是新NEW
        protected string m_PowerKey = "";   //权限关键字
        /// <summary>
        /// The subsystem ID is held only in memory; none of the SQL commands here read or write it.
        /// </summary>
        protected string m_SubSysID = "";    //子系统ID
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        public UserPowerBaseItemInfo()
        { 
        }
        /// <summary>
        /// 为组建立此种权限项
        /// </summary>
        public void FunCreatePower()
        {
            // FunIsExistPower returns true for any type other than layer, menu or toolbar, so
            // calling this on an item left at NoPow always throws the "already has this
            // permission" exception.
            if (FunIsExistPower())
            {
                throw new Exception("该组已经具有此权限");
            }
            DateTime dtCur = OIMSAPI.FunGetServerCurrentDate();
            SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
            SqlCommand cmd = conn.CreateCommand();
            // Type and public flag are written as integers built into the text; the other
            // values go in as parameters.
            string strCmd = "INSERT INTO " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_UserPower) + "(GroupID,PowerType,MenuID,CmdID,LayerCustomName,LayerIsPublic,RegisterID,RegisterDate,Remark)" + "VALUES(@GroupID," + (int)m_PowType + ",@MenuID,@CmdID,@LayerCustomName," + Convert.ToInt32(m_LayerIsPublic) + ",@RegisterID,@RegisterDate,@Remark)";
            // This method has no try/catch, so connection and SQL errors reach the caller
            // unwrapped, unlike the employee methods.
            using (conn)
            {
                cmd.CommandText = strCmd;
                cmd.Parameters.AddWithValue("@GroupID", m_GroupID ?? "");
                cmd.Parameters.AddWithValue("@MenuID", m_MenuID ?? "");
                cmd.Parameters.AddWithValue("@CmdID", m_CmdID ?? "");
                cmd.Parameters.AddWithValue("@LayerCustomName", m_LayerCustomName ?? "");
                cmd.Parameters.AddWithValue("@RegisterID", m_RegisterID ?? "");
                cmd.Parameters.AddWithValue("@RegisterDate", dtCur);
                cmd.Parameters.AddWithValue("@Remark", m_Remark ?? "");
                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();
            }
        }
        /// <summary>
        /// 获取权限关键字
        /// </summary>
        /// <returns></returns>
        public string FunGetPowerKey()
        {
            // For a layer, the public flag as 0 or 1 is put before the custom name. A public layer
            // "Roads" gives "1Roads" and a private one gives "0Roads", so two layers with the same
            // name but different visibility get different keys. Types other than the three listed
            // get an empty key.
            if (m_PowType == enuPowerType.LayerPower)
            {
                return Convert.ToInt32(m_LayerIsPublic) + m_LayerCustomName;
            }
            else if (m_PowType == enuPowerType.MenuPower)
            {
                return m_MenuID;
            }
            else if (m_PowType == enuPowerType.ToolBarPower)
            {
                return m_CmdID;
            }
            return "";
        }
        /// <summary>
        /// 为组删除此项权限
        /// </summary>
        public void FunDeletePower()
        {
            // The match uses the same fields as FunGetPowerKey plus the group ID, so it removes
            // the rows such an item would have created. Any error is swallowed by the empty catch,
            // and the caller gets no sign that nothing was deleted.
            try
            {
                string strCondition = "";
                if (m_PowType == enuPowerType.LayerPower)
                {
                    strCondition = "LayerCustomName=@LayerCustomName AND LayerIsPublic=" + Convert.ToInt32(m_LayerIsPublic);
                }
                else if (m_PowType == enuPowerType.MenuPower)
                {
                    strCondition = "MenuID=@MenuID";
                }
                else if (m_PowType == enuPowerType.ToolBarPower)
                {
                    strCondition = "CmdID=@CmdID";
                }
                else
                {
                    // A type other than the three listed deletes nothing and opens no connection.
                    return;
                }
                strCondition += " AND GroupID=@GroupID";
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
                string strCmd = "DELETE FROM " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_UserPower) + " WHERE " + strCondition;
                using (conn)
                {
                    cmd.CommandText = strCmd;
                    // All four parameters are always added, whichever condition was chosen, so the
                    // SQL text can refer to any subset of them; the unreferenced ones are not
                    // used.
                    cmd.Parameters.AddWithValue("@LayerCustomName", m_LayerCustomName ?? "");
                    cmd.Parameters.AddWithValue("@MenuID", m_MenuID ?? "");
                    cmd.Parameters.AddWithValue("@CmdID", m_CmdID ?? "");
                    cmd.Parameters.AddWithValue("@GroupID", m_GroupID ?? "");
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 测试这项权限是否已经存在
        /// </summary>
        /// <returns></returns>
        public bool FunIsExistPower()
        {
            try
            {
                string strCondition = "";
                // The condition is built the same way as in FunDeletePower, so the existence check
                // and the delete match exactly the same rows.
                if (m_PowType == enuPowerType.LayerPower)
                {
                    strCondition = "LayerCustomName=@LayerCustomName AND LayerIsPublic=" + Convert.ToInt32(m_LayerIsPublic);
                }
                else if (m_PowType == enuPowerType.MenuPower)
                {
                    strCondition = "MenuID=@MenuID";
                }
                else if (m_PowType == enuPowerType.ToolBarPower)
                {
                    strCondition = "CmdID=@CmdID";
                }
                else
                {
                    // Other types count as already existing. This is what makes FunCreatePower
                    // refuse them.
                    return true;
                }
                strCondition += " AND GroupID=@GroupID";
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
                int nCnt = 0;
                string strCmd = "SELECT Count(*) AS A FROM " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_UserPower) + " WHERE " + strCondition;
                using (conn)
                {
                    cmd.CommandText = strCmd;
                    cmd.Parameters.AddWithValue("@LayerCustomName", m_LayerCustomName ?? "");
                    cmd.Parameters.AddWithValue("@MenuID", m_MenuID ?? "");
                    cmd.Parameters.AddWithValue("@CmdID", m_CmdID ?? "");
                    cmd.Parameters.AddWithValue("@GroupID", m_GroupID ?? "");
                    conn.Open();
                    // COUNT(*) comes back as a boxed int, so the direct cast to int succeeds.
                    nCnt = (int)cmd.ExecuteScalar();
                    conn.Close();
                }
                if (nCnt > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
    /// <summary>
	/// 系统菜单项类
	/// </summary>
	public class SystemMenuItem
	{
		#region private fields
		private string m_MenuId="";			//菜单ID
		private string m_MenuCaption="";	//菜单标题
		/// <summary>
		/// FunGetSubItemInfo sets this to true when the menu has no children and to false when it
		/// has some. No property exposes it.
		/// </summary>
		private bool m_IsFunctionMenu=false;//是否是功能菜单[功能菜单指的是不能弹出子菜单，而提供具体实体应用的菜单项]
		/// <summary>
		/// The constructor replaces this empty collection with the result of FunGetSubItemInfo.
		/// </summary>
		private SortedList<string,SystemMenuItem> m_SubMenuItemCol=new SortedList<string, SystemMenuItem>(0);//子菜单项集
		#endregion	
		#region public properties
		//菜单ID
		public string ProMenuID
		{
			set
			{
				m_MenuId=value;
			}
			get
			{
				return m_MenuId;
			}
		}
		//菜单标题
		public string ProMenuCaption
		{
			set
			{
				m_MenuCaption=value;
			}
			get
			{
				return m_MenuCaption;
			}
		}
		//子菜单项集
		public SortedList<string,SystemMenuItem> ProSubItemCol
		{
			set
			{
				m_SubMenuItemCol=value;
			}
			get
			{
				return m_SubMenuItemCol;
			}
		}

		#endregion
		/// <summary>
		/// 初始化子菜单
		/// </summary>
		/// <param name="strMenuID"></param>
		public SystemMenuItem(string strMenuID)
		{
			// Loads this node's own row first, then its children. Each child's constructor does
			// the same, so building the root loads the whole subtree with at least two queries per
			// node.
			m_MenuId=strMenuID;
			FunGetThisMenuBaseInfo(m_MenuId);
            m_SubMenuItemCol = FunGetSubItemInfo(m_MenuId);
		}
		/// <summary>
		/// 得到此菜单的基本信息
		/// </summary>
        /// <param name="strMenuID"></param>
		private void FunGetThisMenuBaseInfo(string strMenuID)
		{
			try
			{
                // Errors are ignored here. An unmatched or failed ID keeps the ID that was passed
                // in and an empty caption.
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
				string sql="SELECT * FROM "+ ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_MenuCode) +
					" WHERE MenuID=@MenuID";
				using(conn)
				{
					cmd.CommandText=sql;
					cmd.Parameters.AddWithValue("@MenuID", strMenuID ?? "");
					conn.Open();
					SqlDataReader dr=cmd.ExecuteReader();
					while(dr.Read())
					{
                        // The ID is overwritten with the stored value, which the parent then uses
                        // as this item's key in its collection.
                        m_MenuId = dr["MenuID"].ToString();
						m_MenuCaption=dr["MenuName"].ToString();
					}
					conn.Close();
				}
			}
			catch(Exception)
			{
				
			}
		}
		/// <summary>
		/// 得到子菜单项集
		/// </summary>
        /// <param name="strMenuID"></param>
		private SortedList<string,SystemMenuItem> FunGetSubItemInfo(string strMenuID)
		{
			try
			{
				SortedList<string,SystemMenuItem> sList=new SortedList<string,SystemMenuItem>(0);
				List<string> strMenuList=new List<string>(0);
				SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand cmd = conn.CreateCommand();
                string sql = "SELECT * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_MenuCode) +
                    " WHERE MenuID LIKE @MenuID + '__'";
				using(conn)
				{
					cmd.CommandText=sql;
					cmd.Parameters.AddWithValue("@MenuID", strMenuID ?? "");
					conn.Open();
					SqlDataReader dr=cmd.ExecuteReader();
					while(dr.Read())
					{
						strMenuList.Add(dr["MenuID"].ToString());
					}
					conn.Close();
				}
				// With no children the node is a function menu and returns an empty collection.
				// Recursion stops there, because each level's IDs are two characters longer than
				// the last.
				if(strMenuList.Count>0)
				{
					m_IsFunctionMenu=false;
				}
				else
				{
					m_IsFunctionMenu=true;
					return new SortedList<string,SystemMenuItem>(0);
				}
				for(int j=0;j<strMenuList.Count;j++)
				{
					SystemMenuItem item=new SystemMenuItem(strMenuList[j]);
					// A duplicate stored ID would make Add throw, and the catch would then drop
					// all of this node's children rather than just the repeat.
					sList.Add(item.ProMenuID,item);
				}
				return sList;
			}
			catch
			{
				// A failed child query leaves this node with no children. m_IsFunctionMenu keeps
				// whatever value it held before the failure.
				return new SortedList<string, SystemMenuItem>(0);
			}
		}
	}
    /// <summary>
    /// 访问组权限管理包
    /// </summary>
    public class GroupPowerManager
    {
        /// <summary>
        /// These setters replace the collections in memory only; the power table is not read again
        /// and nothing is written to the database.
        /// </summary>
        public SortedList<string, UserPowerBaseItemInfo> ProMenuPowerCol
        {
            get { return m_MenuPowerCol; }
            set { m_MenuPowerCol = value; }
        }
        public SortedList<string, UserPowerBaseItemInfo> ProLayerPowerCol
        {
            get { return m_LayerPowerCol; }
            set { m_LayerPowerCol = value; }
        }
        public SortedList<string, UserPowerBaseItemInfo> ProCmdPowerCol
        {
            get { return m_CmdPowerCol; }
            set { m_CmdPowerCol = value; }
        }
        /// <summary>
        /// Filled once by the constructor with every row of the group. The three typed collections
        /// are filtered from it, and it is not refreshed later.
        /// </summary>
        protected DataTable m_PowerTable;//权限信息表
        protected SortedList<string, UserPowerBaseItemInfo> m_MenuPowerCol = new SortedList<string, UserPowerBaseItemInfo>(0);//本用户组菜单权限访问集
        protected SortedList<string, UserPowerBaseItemInfo> m_LayerPowerCol = new SortedList<string, UserPowerBaseItemInfo>(0);//本用户组图层权限访问集
        protected SortedList<string, UserPowerBaseItemInfo> m_CmdPowerCol = new SortedList<string, UserPowerBaseItemInfo>(0);//本用户组命令权限访问集
        protected string m_GroupID = "";
        /// <summary>
        /// 初始化组权限访问的全部参数
        /// </summary>
        /// <param name="strGroupID"></param>
        public GroupPowerManager(string strGroupID)
        {
            // The table must be loaded before the three FunGetPowerCol calls, which filter it. If
            // they ran first, Select on the null table would throw, the catch would fire, and all
            // three collections would come back empty.
            m_GroupID = strGroupID;
            // A failed load throws a wrapped exception, so the constructor fails rather than
            // giving a manager with no permissions.
            m_PowerTable = FunGetGroupPower(strGroupID);
            m_MenuPowerCol = FunGetPowerCol(enuPowerType.MenuPower, m_GroupID);
            m_LayerPowerCol = FunGetPowerCol(enuPowerType.LayerPower, m_GroupID);
            m_CmdPowerCol = FunGetPowerCol(enuPowerType.ToolBarPower, m_GroupID);
        }
        /// <summary>
        /// 获取某个组的所有权限
        /// </summary>
        /// <param name="strGroupID"></param>
        /// <returns></returns>
        private DataTable FunGetGroupPower(string strGroupID)
        {
            try
            {
                SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                string strCmd = "SELECT * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.MSRP_SMOC_UserPower) +
                    " WHERE GroupID=@GroupID";
                using (conn)
                {
                    conn.Open();
                    // Fill is given an already open connection, so it leaves it open; the Close
                    // after it and the using block release it.
                    SqlDataAdapter dataAdapter = new SqlDataAdapter(strCmd, conn);
                    dataAdapter.SelectCommand.Parameters.AddWithValue("@GroupID", strGroupID ?? "");
                    DataSet dtSet = new DataSet();
                    dataAdapter.Fill(dtSet, "PowerTable");
                    DataTable dTable = dtSet.Tables["PowerTable"];
                    conn.Close();
                    return dTable;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取用户组权限出错！", ex);
            }
        }
        /// <summary>
        /// 获取本组的某种类型的权限
        /// </summary>
        /// <param name="PowerType"></param>
        /// <param name="GroupID"></param>
        /// <returns></returns>
        private SortedList<string, UserPowerBaseItemInfo> FunGetPowerCol(enuPowerType PowerType, string GroupID)
        {
            try
            {
                // NoPow has no rows of its own, so it gets an empty collection without filtering
                // the table.
                if (PowerType == enuPowerType.NoPow)
                {
                    return new SortedList<string, UserPowerBaseItemInfo>(0);
                }
                // The filter compares the PowerType column with the enum's integer value, the same
                // number FunCreatePower writes into the row.
                string strSelect = "PowerType=" + ((int)PowerType);
                DataRow[] drRes = m_PowerTable.Select(strSelect);
                SortedList<string, UserPowerBaseItemInfo> sList = new SortedList<string, UserPowerBaseItemInfo>(0);
                if (drRes.Length <= 0)
                {
                    return new SortedList<string, UserPowerBaseItemInfo>(0);
                }
                for (int i = 0; i < drRes.Length; i++)
                {
                    DataRow dr = drRes[i];
                    UserPowerBaseItemInfo upItem = new UserPowerBaseItemInfo();
                    // Each new item starts with m_IsCreateNew true, so the guarded setters below
                    // take effect.
                    upItem.PowerType = PowerType;
                    if (dr["LayerCustomName"] != DBNull.Value)
                    {
                        upItem.LayerCustomName = dr["LayerCustomName"].ToString();
                    }
                    if (dr["LayerIsPublic"] != DBNull.Value)
                    {
                        // Unboxing with (bool) works only if the column holds a bool. Any other
                        // stored type throws, and the catch then returns an empty collection for
                        // this whole type.
                        upItem.LayerIsPublic = (bool)dr["LayerIsPublic"];
                    }
                    if (dr["MenuID"] != DBNull.Value)
                    {
                        upItem.MenuID = dr["MenuID"].ToString();
                    }
                    if (dr["CmdID"] != DBNull.Value)
                    {
                        upItem.ToolID = dr["CmdID"].ToString();
                    }
                    upItem.PowerGroupID = GroupID;
                    // A NULL RegisterDate becomes "" through ToString, and Convert.ToDateTime("")
                    // throws FormatException. A single such row empties the whole collection
                    // through the catch.
                    upItem.RegisterDate = Convert.ToDateTime(dr["RegisterDate"].ToString());
                    upItem.Remark = dr["Remark"].ToString();
                    // Rows with the same key keep the first one read. Two menu rows with MenuID
                    // "0101" give one entry, and layer rows are merged only when both the
                    // visibility digit and the name match, as in "1Roads".
                    if (sList.ContainsKey(upItem.FunGetPowerKey()))
                    {
                        continue;
                    }
                    sList.Add(upItem.FunGetPowerKey(), upItem);
                }
                return sList;
            }
            catch
            {
                return new SortedList<string, UserPowerBaseItemInfo>(0);
            }
        }
    }
}
