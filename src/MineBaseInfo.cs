/*
 * Two classes map single database rows onto objects: MineBaseInfo is keyed by MineCode and
 * UserBaseInfo by LoginID, and both implement IOMISDbDataObj. A private m_isCreateNew flag, set by
 * the constructor, decides whether SaveObj inserts a row or updates the existing one. Loading
 * constructors fill the fields through FunGetBaseInfo. Every database call opens its own
 * SqlConnection from MSRPBaseConfig.Instance.MSRPSdeDBConnString, gets its table name from
 * ZipClassName.GetLayerFullName, and binds values as parameters, using an empty string wherever a
 * string field is null. UserBaseInfo also has static helpers that list every login ID and load
 * every user into a SortedList keyed by login ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using IXVOTEC.MSRP.ZipName;
using IXVOTEC.MSRP.SystemConfig;

namespace IXVOTEC.OIMS.MetadataLib
{
	/// <summary>
	/// Holds one row of the table named by EnumLayerName.矿井信息表, with MineCode as its key; every
	/// string field starts as an empty string.
	/// </summary>
	public class MineBaseInfo : IOMISDbDataObj
	{
        //MineCode
        public string MineCode
        {
            get { return m_MineCode; }
            // Assignments are dropped without notice unless the object is marked new, so the key
            // used by update and delete cannot change after loading. For example, after new
            // MineBaseInfo("A1"), setting MineCode to "B2" leaves it "A1" and later saves still
            // target row A1.
            set
            {
                if (m_isCreateNew) m_MineCode = value;
            }
        }
        //MineName
        public string MineName
        {
            get { return m_MineName; }
            set { m_MineName = value; }
        }
        //GroupCode
        public string MineGroupCode
        {
            get { return m_GroupCode; }
            set { m_GroupCode = value; }
        }
        //Address
        public string MineAddress
        {
            get { return m_Address; }
            set { m_Address = value; }
        }
        //Juridicaler
        public string MineJuridicaler
        {
            get { return m_Juridicaler; }
            set { m_Juridicaler = value; }
        }
        //Linkman
        public string MineLinkman
        {
            get { return m_Linkman; }
            set { m_Linkman = value; }
        }
        //Telephone
        public string MineTelephone
        {
            get { return m_Telephone; }
            set { m_Telephone = value; }
        }
        //PostCode
        public string MinePostCode
        {
            get { return m_PostCode; }
            set { m_PostCode = value; }
        }
        //Remark
        public string MineRemark
        {
            get { return m_Remark; }
            set { m_Remark = value; }
        }
        //RegisterID
        public string MineRegisterID
        {
            get { return m_RegisterID; }
            // Like MineCode, this accepts values only while the object is marked new;
            // ModifyThisObj never writes RegisterID, so the value stored at insert is kept.
            set
            {
                if (m_isCreateNew) m_RegisterID = value;
            }
        }
        //RegisterDate
        public DateTime MineRegisterDate
        {
            // There is no setter; the value comes from the RegisterDate column in FunGetBaseInfo
            // or from OIMSAPI.FunGetServerCurrentDate in CreateNewObj, and it stays
            // default(DateTime) until one of those runs.
            get { return m_RegisterDate; }
        }
        protected string m_MineCode = "";
        protected string m_MineName = "";
        protected string m_GroupCode = "";
        protected string m_Address = "";
        protected string m_Juridicaler = "";
        protected string m_Linkman = "";
        protected string m_Telephone = "";
        protected string m_PostCode = "";
        protected string m_Remark = "";
        protected string m_RegisterID = "";
        protected DateTime m_RegisterDate;
        //是否创建一个新的对象
        bool m_isCreateNew = false;

        /// <summary>
        /// Creates an unsaved object with an empty MineCode; the caller must set MineCode (and
        /// optionally RegisterID) before SaveObj, because those setters stop accepting values after
        /// the first successful insert.
        /// </summary>
        public MineBaseInfo()
        {
            m_isCreateNew = true;
        }

        /// <summary>
        /// Loads the row at once and leaves m_isCreateNew false, so SaveObj will update. If no row
        /// matches, the fields keep their defaults and a later SaveObj runs an UPDATE that matches
        /// no rows.
        /// </summary>
        public MineBaseInfo(string strMineCode)
        {
            m_MineCode = strMineCode;
            FunGetBaseInfo(m_MineCode);
        }

        /// <summary>
        /// With isCreateNew true nothing is read, so the object can be filled and then inserted
        /// under the given code; with false it behaves like the one-argument constructor.
        /// </summary>
        public MineBaseInfo(string strMineCode,bool isCreateNew)
        {
            m_isCreateNew = isCreateNew;
            m_MineCode = strMineCode;
            if (!m_isCreateNew) FunGetBaseInfo(m_MineCode);
        }
        #region 接口
        /// <summary>
        /// 返回关键字列是否存在
        /// </summary>
        public bool FunIsKeyExist()
        {
            // Counts rows that carry the current MineCode. There is no try/catch here, so
            // connection or query errors reach the caller unwrapped, including when this runs
            // inside SaveObj.
            SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
            SqlCommand Cmd = PGDBConn.CreateCommand();
            string strSql = "SELECT Count(*) AS A FROM " + ZipClassName.GetLayerFullName(EnumLayerName.矿井信息表) + " WHERE MineCode=@MineCode";
            int intCountNumber = 0;
            using (PGDBConn)
            {
                Cmd.CommandText = strSql;
                Cmd.Parameters.AddWithValue("@MineCode", this.m_MineCode ?? "");
                PGDBConn.Open();
                // Count(*) comes back from SQL Server as an int, so the direct cast holds.
                intCountNumber = (int)Cmd.ExecuteScalar();
                PGDBConn.Close();
            }
            if (intCountNumber > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 保存对象
        /// </summary>
        public void SaveObj()
        {
            // There are three outcomes. A new object whose key is absent is inserted, and the flag
            // is cleared so later saves update. A new object whose key already exists does nothing
            // and raises no error. A loaded object is updated.
            if (m_isCreateNew)
            {
                if (!FunIsKeyExist())
                {
                    CreateNewObj();
                    // Clearing the flag after the insert also locks the MineCode and RegisterID
                    // setters, so the saved key cannot change afterwards.
                    this.m_isCreateNew = false;
                }
            }
            else
            {
                ModifyThisObj();
            }
        }
        #endregion
        #region 虚方法
        /// <summary>
        /// 根据传入的数据表名和ID在数据库中获取对象的基本信息
        /// </summary>
        protected void FunGetBaseInfo(string strMineCode)
        {
            // Any failure, including a cast error on a column value, is rethrown as a new
            // Exception whose message adds a prefix to the original, which stays available as
            // InnerException.
            try
            {

                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                string strSql = "SELECT * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.矿井信息表) + " WHERE MineCode=@MineCode";
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@MineCode", strMineCode ?? "");
                    PGDBConn.Open();
                    SqlDataReader dataReader = Cmd.ExecuteReader();
                    // Each row read overwrites every field. If several rows share the MineCode,
                    // the last one wins; if none match, the fields keep their current values.
                    while (dataReader.Read())
                    {
                        this.m_Address = dataReader["Address"].ToString();
                        this.m_GroupCode = dataReader["GroupCode"].ToString();
                        this.m_Juridicaler = dataReader["Juridicaler"].ToString();
                        this.m_Linkman = dataReader["Linkman"].ToString();
                        this.m_MineName = dataReader["MineName"].ToString();
                        this.m_PostCode = dataReader["PostCode"].ToString();
                        // This is a direct cast, so a NULL RegisterDate throws
                        // InvalidCastException, which the catch below wraps.
                        this.m_RegisterDate = (DateTime)dataReader["RegisterDate"];
                        this.m_RegisterID = dataReader["RegisterID"].ToString();
                        this.m_Remark = dataReader["Remark"].ToString();
                        this.m_Telephone = dataReader["Telephone"].ToString();
                    }
                    PGDBConn.Close();
                }

            }
            catch (Exception e)
            {
                throw new Exception("矿井对象在读取过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 在数据表中修改该对象的方法
        /// </summary>
        protected virtual void ModifyThisObj()
        {
            try
            {
                // The statement writes only the editable columns. RegisterID and RegisterDate are
                // not in it, so they keep their inserted values, and MineCode is used only to find
                // the row.
                string strSql = "UPDATE " + ZipClassName.GetLayerFullName(EnumLayerName.矿井信息表) + " SET MineName =@MineName,GroupCode=@GroupCode,Address=@Address,Juridicaler=@Juridicaler,Linkman=@Linkman,Telephone=@Telephone,PostCode=@PostCode,Remark=@Remark WHERE MineCode=@MineCode";
                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@MineName", this.m_MineName ?? "");
                    Cmd.Parameters.AddWithValue("@GroupCode", this.m_GroupCode ?? "");
                    Cmd.Parameters.AddWithValue("@Address", this.m_Address ?? "");
                    Cmd.Parameters.AddWithValue("@Juridicaler", this.m_Juridicaler ?? "");
                    Cmd.Parameters.AddWithValue("@Linkman", this.m_Linkman ?? "");
                    Cmd.Parameters.AddWithValue("@Telephone", this.m_Telephone ?? "");
                    Cmd.Parameters.AddWithValue("@PostCode", this.m_PostCode ?? "");
                    Cmd.Parameters.AddWithValue("@Remark", this.m_Remark ?? "");
                    Cmd.Parameters.AddWithValue("@MineCode", m_MineCode ?? "");
                    PGDBConn.Open();
                    Cmd.ExecuteNonQuery();
                    PGDBConn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("矿井对象在修改过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 在数据表中新建该对象的方法
        /// </summary>
        protected virtual void CreateNewObj()
        {
            try
            {
                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                // The date is stored in the field before the insert, so MineRegisterDate matches
                // the saved row once SaveObj returns.
                this.m_RegisterDate = OIMSAPI.FunGetServerCurrentDate();
                string strSql = "INSERT INTO " + ZipClassName.GetLayerFullName(EnumLayerName.矿井信息表) + "(MineCode,MineName,GroupCode,Address,Juridicaler,Linkman,Telephone,PostCode,Remark,RegisterID,RegisterDate) VALUES(@MineCode,@MineName,@GroupCode,@Address,@Juridicaler,@Linkman,@Telephone,@PostCode,@Remark,@RegisterID,@RegisterDate)";
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@MineCode", this.m_MineCode ?? "");
                    Cmd.Parameters.AddWithValue("@MineName", this.m_MineName ?? "");
                    Cmd.Parameters.AddWithValue("@GroupCode", this.m_GroupCode ?? "");
                    Cmd.Parameters.AddWithValue("@Address", this.m_Address ?? "");
                    Cmd.Parameters.AddWithValue("@Juridicaler", this.m_Juridicaler ?? "");
                    Cmd.Parameters.AddWithValue("@Linkman", this.m_Linkman ?? "");
                    Cmd.Parameters.AddWithValue("@Telephone", this.m_Telephone ?? "");
                    Cmd.Parameters.AddWithValue("@PostCode", this.m_PostCode ?? "");
                    Cmd.Parameters.AddWithValue("@Remark", this.m_Remark ?? "");
                    Cmd.Parameters.AddWithValue("@RegisterID", this.m_RegisterID ?? "");
                    // DateTime is a value type, so no null fallback is needed here, unlike the
                    // string parameters above.
                    Cmd.Parameters.AddWithValue("@RegisterDate", this.m_RegisterDate);
                    PGDBConn.Open();
                    Cmd.ExecuteNonQuery();
                    PGDBConn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("矿井对象在创建过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 从数据库表中删除该对象
        /// </summary>
        public void DeleteObj()
        {
            try
            {
                // Removes every row with this MineCode but leaves the object's fields and its
                // m_isCreateNew flag unchanged. For a loaded object, a later SaveObj therefore
                // issues an UPDATE that matches nothing rather than inserting the row again.
                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                string strSql = "DELETE FROM " + ZipClassName.GetLayerFullName(EnumLayerName.矿井信息表) + " WHERE MineCode=@MineCode";
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@MineCode", this.m_MineCode ?? "");
                    PGDBConn.Open();
                    Cmd.ExecuteNonQuery();
                    PGDBConn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("矿井对象在删除过程中出错:" + e.Message, e);
            }
        }

        #endregion

    }

    /// <summary>
    /// 用户基本信息类
    /// </summary>
    public class UserBaseInfo : IOMISDbDataObj
    {
        /// <summary>
        /// The ReadOnly, DisplayName and Browsable attributes from System.ComponentModel only
        /// affect how property editors show these members. The LoginID setter itself accepts any
        /// value at any time, unlike MineBaseInfo's key.
        /// </summary>
        [ReadOnly(true), DisplayName("编码")]
        public string LoginID
        {
            get { return m_LoginID; }
            set { m_LoginID = value; }
        }
        [ReadOnly(false), DisplayName("登陆名")]
        public string LoginName
        {
            get { return m_LoginName; }
            set { m_LoginName = value; }
        }

        [ReadOnly(false), DisplayName("用户名")]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        /// <summary>
        /// Hidden from browsing. It holds the value returned by MSRPCrypto.DeCrypt after loading,
        /// and CreateNewObj and ModifyThisObj pass it through MSRPCrypto.EnCrypt before writing.
        /// </summary>
        [ReadOnly(false), DisplayName("密码"), Browsable(false)]
        public string Password
        {
            get { return m_Pwd; }
            set { m_Pwd = value; }
        }

        [ReadOnly(false), DisplayName("用户类型")]
        public EnumUseType UserType
        {
            get { return m_UserType; }
            set { m_UserType = value; }
        }
        [ReadOnly(false), DisplayName("所属组编码"), Browsable(false)]
        public string UserGroupID
        {
            get { return m_UserGroupID; }
            set { m_UserGroupID = value; }
        }
        [ReadOnly(false), DisplayName("所属部门")]
        public string EmployeeCode
        {
            get { return m_EmployeeCode; }
            set { m_EmployeeCode = value; }
        }
        [ReadOnly(false), DisplayName("邮箱")]
        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }
        [ReadOnly(false), DisplayName("电话")]
        public string Mobilephone
        {
            get { return m_Mobilephone; }
            set { m_Mobilephone = value; }
        }
        [ReadOnly(false), DisplayName("是否已经使用"), Browsable(false)]
        public int IsUsed
        {
            get { return m_IsUsed; }
            set { m_IsUsed = value; }
        }
        /// <summary>
        /// Shares its display name with EmployeeCode but is a separate field, read from and written
        /// to the DeptCode column.
        /// </summary>
        [ReadOnly(false), DisplayName("所属部门"), Browsable(false)]
        public string DeptCode
        {
            get { return m_DeptCode; }
            set { m_DeptCode = value; }
        }
        [ReadOnly(false), DisplayName("注册时间")]
        public DateTime RegistDate
        {
            get { return m_RegistDate; }
            set { m_RegistDate = value; }
        }
        [ReadOnly(false), DisplayName("到期时间"), Browsable(false)]
        public DateTime UseToDate
        {
            // Filled only by FunGetBaseInfo; neither the INSERT nor the UPDATE below includes
            // UseToDate, so changes to this property are never stored.
            get { return m_UseToDate; }
            set { m_UseToDate = value; }
        }

        /// <summary>
        /// 判断用户是否有修改权限(一般管理员可以修改)。
        /// </summary>
        [Browsable(false)]
        public bool CanEdit
        {
            // Read from the CanEdit column, but no write uses this field: CreateNewObj and
            // ModifyThisObj work out the column from UserType.
            get { return m_CanEdit; }
            set { m_CanEdit = value; }
        }

        /// <summary>
        /// 用户登陆ID
        /// </summary>
        protected string m_LoginID = "";
        /// <summary>
        /// 用户登陆名
        /// </summary>
        protected string m_LoginName = "";        
         /// <summary>
        /// 用户类型
        /// </summary>
        protected EnumUseType m_UserType = EnumUseType.View;
        /// <summary>
        /// 用户所属用户组编码
        /// </summary>
        protected string m_UserGroupID = "";
        /// <summary>
        /// 用户所属部门编码
        /// </summary>
        protected string m_EmployeeCode = "";
        /// <summary>
        /// 用户姓名
        /// </summary>
        protected string m_Name = "";
        /// <summary>
        /// 用户登陆密码
        /// </summary>
        protected string m_Pwd = "";
        /// <summary>
        /// 邮箱
        /// </summary>
        protected string m_Email = "";
        /// <summary>
        /// 手机电话
        /// </summary>
        protected string m_Mobilephone = "";
        /// <summary>
        /// 是否已经使用
        /// </summary>
        protected int m_IsUsed = 0;
        /// <summary>
        /// 用户所属部门编码
        /// </summary>
        protected string m_DeptCode = "";
        /// <summary>
        /// 注册时间
        /// </summary>
        protected DateTime m_RegistDate;
        /// <summary>
        /// 试用到期时间
        /// </summary>
        protected DateTime m_UseToDate;

        /// <summary>
        /// 判断用户是否有修改权限(一般管理员可以修改)。
        /// </summary>
        protected bool m_CanEdit = false;
        #region 操作相关数据
        //是否创建一个新的对象
        bool m_isCreateNew = false;
        #endregion
        #region 构造函数
        /// <summary>
        /// Marks the object as new and takes its LoginID from FunGetMaxID, one more than the
        /// current maximum. Two objects created before either is saved get the same ID, and the
        /// second SaveObj then finds the key and updates that row instead of inserting.
        /// </summary>
        public UserBaseInfo()
        {
            m_isCreateNew = true;
            LoginID = FunGetMaxID();
        }

        /// <summary>
        /// 根据登陆ID在数据表中查找用户的信息，生成对象。
        /// </summary>
        /// <param name="LoginID">数据表中的关键字值</param>
        public UserBaseInfo(string LoginID)
        {
            // FunGetBaseInfo swallows its own errors, so this constructor succeeds even when the
            // row is missing or cannot be read, leaving default field values.
            m_LoginID = LoginID;
            FunGetBaseInfo(LoginID);
            m_isCreateNew = false;
        }
        /// <summary>
        /// With isCreateNew true nothing is loaded, so the object can be filled for insert under a
        /// chosen ID; SaveObj still updates if that ID already exists.
        /// </summary>
        public UserBaseInfo(string LoginID, bool isCreateNew)
        {
            m_LoginID = LoginID;
            m_isCreateNew = isCreateNew;
            if (!m_isCreateNew) FunGetBaseInfo(m_LoginID);
        }

        /// <summary>
        /// Reads Max(LoginID), parses it as an integer and adds one; for example, a maximum of
        /// "1005" gives "1006". An empty table (NULL maximum), no row, or any exception while
        /// connecting, reading or parsing all give "1001".
        /// </summary>
        private string FunGetMaxID()
        {
            string IDMax = "";
            string strSql = "Select Max(LoginID) From " + ZipClassName.GetLayerFullName(EnumLayerName.用户表);
            try
            {
                using (SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
                {
                    Conn.Open();
                    SqlCommand tmpCmd = new SqlCommand(strSql, Conn);
                    SqlDataReader dr = tmpCmd.ExecuteReader();
                    if (dr.Read())
                    {
                        IDMax = dr.IsDBNull(0) ? "1001" : Convert.ToString(Convert.ToInt32(dr.GetString(0)) + 1);
                    }
                    else
                    {
                        IDMax = "1001";
                    }
                }
            }
            catch
            {
                IDMax = "1001";
            }
            return IDMax;
        }
        #endregion

        #region 虚方法
        /// <summary>
        /// 根据传入的数据表名和ID在数据库中获取对象的基本信息
        /// </summary>
        protected virtual void FunGetBaseInfo(string strLoginID)
        {
            // Unlike the mine loader, every exception is caught and dropped here, so fields set
            // before the failure keep their new values and the rest keep their old ones, with no
            // signal to the caller.
            try
            {

                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                string strSql = "SELECT * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.用户表) + " WHERE LoginID=@LoginID";
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@LoginID", strLoginID ?? "");
                    PGDBConn.Open();
                    SqlDataReader dataReader = Cmd.ExecuteReader();
                    // As with mines, each matching row overwrites all fields, so with duplicate
                    // LoginIDs the last row read wins.
                    while (dataReader.Read())
                    {
                        this.m_DeptCode = dataReader["DeptCode"].ToString();
                        this.m_Email = dataReader["EMail"].ToString();
                        this.m_EmployeeCode = dataReader["EmployeeCode"].ToString();
                        // The IsUse column maps to m_IsUsed; Convert.ToInt32 throws on a NULL
                        // value, and the silent catch then ends loading at this point.
                        this.m_IsUsed = Convert.ToInt32(dataReader["IsUse"]);
                        this.m_LoginName = dataReader["LoginName"].ToString();
                        this.m_Mobilephone = dataReader["Telephone"].ToString();
                        this.m_Name = dataReader["Name"].ToString();
                        this.m_Pwd = dataReader["Password"].ToString();
                        // The stored value is decrypted right away, so m_Pwd always holds the
                        // decrypted form in memory and each write encrypts it again.
                        this.m_Pwd = MSRPCrypto.DeCrypt(this.m_Pwd);
                        this.m_RegistDate = (DateTime)dataReader["RegistDate"];
                        this.m_UserGroupID = dataReader["GroupID"].ToString();
                        this.m_UseToDate = (DateTime)dataReader["UseToDate"];
                        // A NULL column gives false. Otherwise the text form goes through
                        // Convert.ToBoolean, so a bit value read as "True" gives true.
                        m_CanEdit = (dataReader["CanEdit"] != DBNull.Value) && Convert.ToBoolean(dataReader["CanEdit"].ToString());
                        // A NULL UserType is turned into the enum value -1, whatever member that
                        // matches.
                        m_UserType = (EnumUseType)(dataReader["UserType"] != DBNull.Value ? Convert.ToInt16(dataReader["UserType"]) : -1);
                    }
                    PGDBConn.Close();
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// 在数据表中修改该对象的方法
        /// </summary>
        protected virtual void ModifyThisObj()
        {
            try
            {
                // The CanEdit column is worked out here: 1 when UserType is Admin or System,
                // otherwise 0. For example, a View user is saved with 0 even if the CanEdit
                // property was set to true.
                int intCanEdit = (UserType == EnumUseType.Admin) || (UserType == EnumUseType.System) ? 1 : 0;
                // Every mapped column except LoginID and UseToDate is written, and RegistDate is
                // taken from the field as it stands, not refreshed from the server.
                string strSql = "UPDATE " + ZipClassName.GetLayerFullName(EnumLayerName.用户表) + " SET LoginName=@LoginName,UserType=@UserType,GroupID=@GroupID,EmployeeCode=@EmployeeCode" + 
                                ",Name=@Name,Password=@Password,EMail=@EMail,Telephone=@Telephone,IsUse=@IsUse,DeptCode=@DeptCode" + 
                                 ",RegistDate=@RegistDate,CanEdit=@CanEdit WHERE LoginID=@LoginID";
                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@LoginName", this.m_LoginName ?? "");
                    Cmd.Parameters.AddWithValue("@UserType", Convert.ToInt16(m_UserType));
                    Cmd.Parameters.AddWithValue("@GroupID", this.m_UserGroupID ?? "");
                    Cmd.Parameters.AddWithValue("@EmployeeCode", this.m_EmployeeCode ?? "");
                    Cmd.Parameters.AddWithValue("@Name", this.m_Name ?? "");
                    Cmd.Parameters.AddWithValue("@Password", MSRPCrypto.EnCrypt(this.m_Pwd));
                    Cmd.Parameters.AddWithValue("@EMail", this.m_Email ?? "");
                    Cmd.Parameters.AddWithValue("@Telephone", this.m_Mobilephone ?? "");
                    Cmd.Parameters.AddWithValue("@IsUse", this.m_IsUsed);
                    Cmd.Parameters.AddWithValue("@DeptCode", this.m_DeptCode ?? "");
                    Cmd.Parameters.AddWithValue("@RegistDate", this.m_RegistDate);
                    Cmd.Parameters.AddWithValue("@CanEdit", intCanEdit);
                    Cmd.Parameters.AddWithValue("@LoginID", m_LoginID ?? "");
                    PGDBConn.Open();
                    Cmd.ExecuteNonQuery();
                    PGDBConn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("用户对象在修改过程中出错:" + e.Message, e);
            }
        }

        #region 接口


        /// <summary>
        /// 保存对象
        /// </summary>
        public void SaveObj()
        {
            // Unlike MineBaseInfo, a new object whose key already exists is updated. For example,
            // new UserBaseInfo("1003", true) with row 1003 already present overwrites that row and
            // leaves the object marked new.
            if (m_isCreateNew)
            {
                if (!FunIsKeyExist())
                {
                    CreateNewObj();
                    m_isCreateNew = false;
                }
                else
                {
                    ModifyThisObj();
                }
            }
            else
            {
                ModifyThisObj();
            }
        }

        /// <summary>
        /// 返回关键字列是否存在
        /// </summary>
        public bool FunIsKeyExist()
        {
            // Counts rows with the current LoginID, reading Count(*) as an int.
            try
            {
                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                string strSql = "SELECT Count(*) AS A FROM " + ZipClassName.GetLayerFullName(EnumLayerName.用户表) +" WHERE LoginID=@LoginID";
                int intCountNumber = 0;
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@LoginID", this.m_LoginID ?? "");
                    PGDBConn.Open();
                    intCountNumber = (int)Cmd.ExecuteScalar();
                    PGDBConn.Close();
                }
                if (intCountNumber > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any failure returns true, so SaveObj on a new object then tries ModifyThisObj
                // rather than an insert, and that method's own errors are wrapped and rethrown.
                return true;
            }
        }

        /// <summary>
        /// 在数据表中新建该对象的方法
        /// </summary>
        protected virtual void CreateNewObj()
        {
            try
            {
                int intCanEdit = ((this.m_UserType == EnumUseType.Admin) || (this.m_UserType == EnumUseType.System) ? 1 : 0);
                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                // One server date is used for both the field and the @RegistDate parameter, so the
                // object and the new row agree.
                DateTime serverTime = OIMSAPI.FunGetServerCurrentDate();
                this.m_RegistDate = serverTime;
                // An empty password is replaced by the login name before encryption, and the field
                // itself changes, so Password reads back as the login name afterwards.
                if (this.m_Pwd == "") this.m_Pwd = m_LoginName;
                // The INSERT leaves out UseToDate, so that column gets whatever the table supplies
                // by default.
                string strSql = "INSERT INTO " + ZipClassName.GetLayerFullName(EnumLayerName.用户表) + " (LoginID,LoginName,UserType,GroupID,EmployeeCode,Name,Password,EMail,Telephone,IsUse,DeptCode,RegistDate,CanEdit)VALUES(" +
                    "@LoginID,@LoginName,@UserType,@GroupID,@EmployeeCode,@Name,@Password," +
                    "@EMail,@Telephone,@IsUse,@DeptCode,@RegistDate,@CanEdit)";
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@LoginID", this.m_LoginID ?? "");
                    Cmd.Parameters.AddWithValue("@LoginName", this.m_LoginName ?? "");
                    Cmd.Parameters.AddWithValue("@UserType", Convert.ToInt16(this.m_UserType));
                    Cmd.Parameters.AddWithValue("@GroupID", this.m_UserGroupID ?? "");
                    Cmd.Parameters.AddWithValue("@EmployeeCode", this.m_EmployeeCode ?? "");
                    Cmd.Parameters.AddWithValue("@Name", this.m_Name ?? "");
                    Cmd.Parameters.AddWithValue("@Password", MSRPCrypto.EnCrypt(this.m_Pwd));
                    Cmd.Parameters.AddWithValue("@EMail", this.m_Email ?? "");
                    Cmd.Parameters.AddWithValue("@Telephone", this.m_Mobilephone ?? "");
                    Cmd.Parameters.AddWithValue("@IsUse", this.m_IsUsed);
                    Cmd.Parameters.AddWithValue("@DeptCode", this.m_DeptCode ?? "");
                    Cmd.Parameters.AddWithValue("@RegistDate", serverTime);
                    Cmd.Parameters.AddWithValue("@CanEdit", intCanEdit);
                    PGDBConn.Open();
                    Cmd.ExecuteNonQuery();
                    PGDBConn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("用户对象在创建过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 从数据库表中删除该对象
        /// </summary>
        public void DeleteObj()
        {
            try
            {
                // Removes every row with this LoginID; the object's fields and its new/loaded flag
                // stay as they are, and failures are wrapped with a prefixed message.
                SqlConnection PGDBConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = PGDBConn.CreateCommand();
                string strSql = "DELETE FROM " + ZipClassName.GetLayerFullName(EnumLayerName.用户表) + " WHERE LoginID=@LoginID";
                using (PGDBConn)
                {
                    Cmd.CommandText = strSql;
                    Cmd.Parameters.AddWithValue("@LoginID", this.m_LoginID ?? "");
                    PGDBConn.Open();
                    Cmd.ExecuteNonQuery();
                    PGDBConn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("用户对象在删除过程中出错:" + e.Message, e);
            }
        }

        /// <summary>
        /// 获取所有用户编码列
        /// </summary>
        public static List<string> FunGetAllUserLoginIDCol()
        {
            try
            {
                // Returns IDs in the order the reader yields them; the query has no ORDER BY.
                List<string> strUserLoginIDCol = new List<string>(0);                                        
                SqlConnection DataConn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Cmd = DataConn.CreateCommand();
                string strSql = "SELECT LoginID FROM " + ZipClassName.GetLayerFullName(EnumLayerName.用户表);
                using (DataConn)
                {
                    Cmd.CommandText = strSql;
                    DataConn.Open();
                    SqlDataReader dataReader = Cmd.ExecuteReader();
                    while (dataReader.Read())
                    {
                        strUserLoginIDCol.Add(dataReader["LoginID"].ToString());
                    }
                    DataConn.Close();
                }
                return strUserLoginIDCol;
            }
            catch
            {
                // Any error gives an empty list, so callers cannot tell a failure from an empty
                // table.
                return new List<string>(0);
            }
        }

        /// <summary>
        /// 获取所有用户列
        /// </summary>
        public static SortedList<string, UserBaseInfo> FunGetAllUserInfoCol()
        {
            // Runs one query for the IDs, then opens a separate connection per user through the
            // loading constructor. A failed row load still adds a user with default fields,
            // because FunGetBaseInfo swallows its errors.
            try
            {
                SortedList<string, UserBaseInfo> UserInfoCol = new SortedList<string, UserBaseInfo>(0);
                foreach (string strLoginID in FunGetAllUserLoginIDCol())
                {
                    // SortedList.Add throws on a duplicate key, so a repeated LoginID sends
                    // control to the catch, and the whole result becomes an empty list.
                    UserInfoCol.Add(strLoginID, new UserBaseInfo(strLoginID));
                }
                return UserInfoCol;
            }
            catch
            {
                return new SortedList<string, UserBaseInfo>(0);
            }
        }
        #endregion

        #endregion
    }
}
