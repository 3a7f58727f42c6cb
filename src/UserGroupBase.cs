/*
 * Represents one user group row and reads, inserts, updates and deletes it with ADO.NET commands.
 * The table is the one ZipClassName.GetLayerFullName(EnumLayerName.UserGroups) names, reached
 * through MSRPBaseConfig's connection string. A constructor either loads an existing row by
 * GroupID or marks the object as new, and the parameterless one also takes the next numeric
 * GroupID from the table. SaveObj picks insert or update from that new flag and clears it after an
 * insert, which also locks GroupID against further assignment. DeleteObj removes the row only when
 * no member rows reference the group, and the static FunGetGroupCol builds one loaded object per
 * stored GroupID.
 */
using System;
using System.Collections.Generic;

using IXVOTEC.MSRP.SystemConfig;
using System.Data.SqlClient;
using IXVOTEC.MSRP.ZipName;
using System.ComponentModel;

namespace IXVOTEC.OIMS.MetadataLib
{
    /// <summary>
    /// Every database method opens its own SqlConnection inside a using block, so the object holds
    /// no open connection between calls. The DisplayName and ReadOnly(false) attributes on the
    /// properties set the captions and editability that property-grid style editors show.
    /// </summary>
    public class UserGroupBase : IOMISDbDataObj
    {
        //组编码,组名
        //组管理员,组可用性,组备注
        //和组编码有关的组成员列表
        [DisplayName("用户组编码"),ReadOnly(false)]
        public string GroupID 
        {
            get
            {
                return m_GroupID;
            }
            set
            {
                // Assignments are silently ignored once the object is not new, so a loaded or
                // saved group keeps its ID even though ReadOnly(false) lets a property grid offer
                // editing.
                if (m_isCreateNew)
                {
                    m_GroupID = value;
                }
            }
        }

        //用户组名称
        [ReadOnly(false)]
        [DisplayName("用户组名称")]
        public string GroupName {
            get
            {
                return m_GroupName;
            }
            set
            {
                m_GroupName = value;
            }
        }
        //用户组管理员编码
        [DisplayName("用户组管理员编码"), ReadOnly(false)]
        public string GroupAdminID {
            get
            {
                return m_GroupAdminID;
            }
            set
            {
                m_GroupAdminID = value;
            }
        }
        //用户组可用性
        [DisplayName("用户组可用性"), ReadOnly(false)]
        public bool GroupIsUse {
            get
            {
                return m_IsUse;
            }
            set
            {
                m_IsUse = value;
            }
        }
        //用户组备注
        [ReadOnly(false)]
        [DisplayName("用户组说明")]
        public string GroupDescp {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
        //用户组编辑人编码
        [ReadOnly(false), DisplayName("编辑用户编码")]
        public string GroupRegisterID {
            get
            {
                return m_RegisderID;
            }
            set
            {
                m_RegisderID = value;
            }
        }
        //用户组编辑日期
        [ReadOnly(false), DisplayName("用户组编辑日期")]
        public DateTime GroupRegisterDate {
            get
            {
                return m_RegisterDate;
            }
            set
            {
                m_RegisterDate = value;
            }
        }
        //用户组备注
        [ReadOnly(false), DisplayName("用户组备注")]
        public string GroupRemark {
            get
            {
                return m_Remark;
            }
            set
            {
                m_Remark = value;
            }
        }
        //用户组集
        [DisplayName("用户组集合"), ReadOnly(false)]
        public SortedList<string, UserGroupBase> GroupsInfo
        {
            get
            {
                // The list instance itself is returned and replaced, so callers share and can
                // change the object's collection directly.
                return m_UserGroupCol;
            }
            set
            {
                m_UserGroupCol = value;
            }
        }
        //用户组编码
        protected string m_GroupID = "";
        //用户组名称
        protected string m_GroupName = "";
        //用户组管理员编码
        protected string m_GroupAdminID = "";
        //用户组可用性
        protected bool m_IsUse = false;
        //用户组备注
        protected string m_Description = "";
        //用户组编辑人编码
        protected string m_RegisderID = "";
        //用户组编辑日期
        protected DateTime m_RegisterDate;
        //用户组备注
        protected string m_Remark = "";
        //与用户组编码有关的组成员编码列表
        protected List<string> m_GroupMememberlist = new List<string>(0);
        //是否为新建用户组
        protected bool m_isCreateNew = false;
        //用户组集
        protected SortedList<string, UserGroupBase> m_UserGroupCol = new SortedList<string, UserGroupBase>(0);

        #region 构造、析构

        /*
         * 构造函数
         * string strGroupID
         * bool isCreate
         * 
         * 
         */
        public UserGroupBase(string strGroupID, bool IsCreate)
        {
            // Failures while loading are thrown to the caller.
            m_GroupID = strGroupID;
            m_isCreateNew = IsCreate;
            // With IsCreate true, the given ID is used without reading the table or checking that
            // it is free; FunIsKeyExist can tell whether it is taken before SaveObj inserts it.
            if (!m_isCreateNew)
            {
                FunGetUserGroupBaseInfo(m_GroupID);
            }
        }

        public UserGroupBase(string strGroupID)
        {
            m_GroupID = strGroupID;
            // m_isCreateNew stays false here, so SaveObj on this object updates the existing row
            // and the GroupID setter ignores new values.
            FunGetUserGroupBaseInfo(m_GroupID);
        }
        //不带参数的构造参数
        public UserGroupBase()
        {
            // No row is loaded, so the other fields keep their defaults until the caller sets them
            // and SaveObj inserts the group.
            m_isCreateNew = true;
            // FunGetGroupID has no catch, so any database failure escapes from this constructor.
            FunGetGroupID();
        }
        /*
         * FunGetGroupID函数
         * 查询服务器中最大的组编码，通过最大的组编码+1获得组编码，赋值给参数m_GroupID
         * 
         */
        private void FunGetGroupID()
        {
            SqlConnection _conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
            SqlCommand _cmd = _conn.CreateCommand();
            int _MaxgroupID = 0;
            using (_conn)
            {
                // ExecuteScalar returns the first column of the first row. With SELECT *, this
                // yields the highest GroupID only when GroupID is the table's first column.
                _cmd.CommandText = "SELECT TOP 1 * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.UserGroups) + " ORDER BY GroupID DESC";
                _conn.Open();
                // An empty table makes ExecuteScalar return null, which Convert.ToInt32 turns into
                // 0, so the first group gets ID "1". With a top value of 12 the new ID is "13",
                // and a non-numeric value throws.
                _MaxgroupID = Convert.ToInt32(_cmd.ExecuteScalar());
                _MaxgroupID++;
                m_GroupID = _MaxgroupID.ToString();
                _conn.Close();
            }
        }
        private void FunGetUserGroupBaseInfo(string strGroupID)
        {
            try
            {
                SqlConnection _conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand _cmd = _conn.CreateCommand();
                SqlDataReader _reader;
                String _strSQL = "SELECT * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.UserGroups) + " WHERE GroupID=@GroupID";
                using (_conn)
                {
                    _cmd.CommandText = _strSQL;
                    // A null ID is sent as an empty string rather than as a null parameter value.
                    _cmd.Parameters.AddWithValue("@GroupID", strGroupID ?? "");
                    _conn.Open();
                    _reader = _cmd.ExecuteReader();
                    // If no row matches, the fields keep their defaults and no error is raised; if
                    // several rows match, the last one read wins.
                    while (_reader.Read())
                    {
                        // ToString on a DBNull column gives an empty string, so NULL text columns
                        // load as empty strings.
                        m_GroupName = _reader["GroupName"].ToString();
                        m_GroupAdminID = _reader["GroupAdmin"].ToString();
                        // A NULL RegistDate keeps the default date.
                        if (_reader["RegistDate"] != DBNull.Value)
                            m_RegisterDate =(DateTime)_reader["RegistDate"];
                        m_Description = _reader["Description"].ToString();
                        // A NULL IsUse loads as false; the && short-circuit keeps
                        // Convert.ToBoolean from ever seeing DBNull.
                        m_IsUse = _reader["IsUse"] != DBNull.Value && Convert.ToBoolean(_reader["IsUse"]);
                        m_Remark = _reader["Remark"].ToString();
                    }
                    _conn.Close();
                }
            }
            catch (Exception ee)
            {
                // The original exception is kept as InnerException while the message gets a
                // prefix.
                throw new Exception("用户组对象在读取过程中出错:" + ee.Message, ee);
            }
        }
        /*
         * FunIsKeyExist函数
         * 判断组编码是否已经存在
         * 使用返回值bool，无参数
         * 
         */
        public bool FunIsKeyExist()
        {
            try
            {
                SqlConnection _conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand _cmd = _conn.CreateCommand();
                string _strquery = "SELECT Count(*) AS A FROM " + ZipClassName.GetLayerFullName(EnumLayerName.UserGroups) + " WHERE GroupID=@GroupID";
                int _Count = 0;
                using (_conn)
                {
                    _cmd.CommandText = _strquery;
                    _cmd.Parameters.AddWithValue("@GroupID", m_GroupID ?? "");
                    _conn.Open();
                    // COUNT(*) comes back as an int, which the direct cast relies on.
                    _Count = (int)_cmd.ExecuteScalar();
                    _conn.Close();
                }
                if(_Count>0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                // Any failure, such as an unreachable server, reports the key as existing, so a
                // caller checking before creation treats the ID as taken rather than going ahead.
                return true;
            }
        }
        /*
         * FunCreate函数
         * 创建新用户组
         * 使用返回值bool，无参数
         * 
         */
        protected virtual bool FunCreate()
        {
            string _strSQL = "";
            try
            {
                SqlConnection _conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand _cmd = _conn.CreateCommand();
                // OIMSAPI.FunGetServerCurrentDate() replaces the registration date before the
                // insert, so any value set through GroupRegisterDate beforehand is discarded.
                m_RegisterDate = OIMSAPI.FunGetServerCurrentDate();
                using (_conn)
                {
                    _conn.Open();
                    _strSQL = "INSERT INTO " + ZipClassName.GetLayerFullName(EnumLayerName.UserGroups)
                        + " (GroupID,GroupName,GroupAdmin,RegistDate,Description,IsUse,Remark)"
                        + "VALUES(@GroupID,@GroupName,@GroupAdmin,@RegistDate,@Description,@IsUse,@Remark)";
                    _cmd.CommandText = _strSQL;
                    _cmd.Parameters.AddWithValue("@GroupID", m_GroupID ?? "");
                    _cmd.Parameters.AddWithValue("@GroupName", m_GroupName ?? "");
                    _cmd.Parameters.AddWithValue("@GroupAdmin", m_GroupAdminID ?? "");
                    // Only the date part is sent, as a yyyy-MM-dd string, so the time of day never
                    // reaches the table; an afternoon timestamp is stored as that day's date
                    // alone.
                    _cmd.Parameters.AddWithValue("@RegistDate", m_RegisterDate.Date.ToString("yyyy-MM-dd"));
                    _cmd.Parameters.AddWithValue("@Description", m_Description ?? "");
                    _cmd.Parameters.AddWithValue("@IsUse", m_IsUse);
                    _cmd.Parameters.AddWithValue("@Remark", m_Remark ?? "");
                    _cmd.ExecuteNonQuery();
                    _conn.Close();
                }
                // The method either returns true or throws, so callers never receive false.
                return true;
                
            }
            catch (Exception ee)
            {
                throw new Exception("用户组对象在修改过程中出错:" + ee.Message,ee);
            }
            
        }
        public virtual void DeleteObj()
        {
            int _groupcount = 0;
            try
            {
                SqlConnection _conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand _cmd = _conn.CreateCommand();

                using (_conn)
                {
                    _conn.Open();
                    // Deletion is blocked while any row in the members table references this
                    // GroupID.
                    _cmd.CommandText = "SELECT COUNT(*) AS A FROM " + ZipClassName.GetLayerFullName(EnumLayerName.SUserMemebers) + " WHERE GroupID=@GroupID";
                    _cmd.Parameters.AddWithValue("@GroupID", m_GroupID ?? "");
                    _groupcount = (int)_cmd.ExecuteScalar();
                    if (_groupcount == 0)
                    {
                        // The same command object is reused, so the @GroupID parameter added for
                        // the count query also binds this DELETE.
                        _cmd.CommandText = "DELETE FROM " + ZipClassName.GetLayerFullName(EnumLayerName.UserGroups) + " WHERE GroupID=@GroupID";
                        // Deleting an ID that has no row affects nothing and raises no error.
                        _cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        // This is thrown inside the try, caught below and re-thrown with the same
                        // message, so callers see this text as the exception message.
                        throw new Exception("组成员非空");
                    }
                    _conn.Close();
                }
            }
            catch (Exception e)
            {
                // Only the message and inner exception carry over; the type seen by callers is
                // always plain Exception.
                throw new Exception(e.Message , e);
            }

        }
        /*
         * FunModify函数
         * 将修改后的相关信息写入数据库中
         * 返回值bool类型，无参数
         * 
         */
        protected virtual bool FunModify()
        {
            try
            {
                SqlConnection _conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand _cmd = _conn.CreateCommand();
                string _strSQL = "";
                using (_conn)
                {
                    _conn.Open();
                    _strSQL = "UPDATE " + ZipClassName.GetLayerFullName(EnumLayerName.UserGroups);
                    // RegistDate and GroupID are not written. GroupID only selects the row, and if
                    // no row has it nothing changes while the method still returns true.
                    _strSQL = _strSQL + " SET GroupName=@GroupName"
                        + ",GroupAdmin=@GroupAdmin"
                        + ",Description=@Description"
                        + ",IsUse=@IsUse,Remark=@Remark"
                        + " WHERE GroupID=@GroupID";
                    _cmd.CommandText = _strSQL;
                    _cmd.Parameters.AddWithValue("@GroupName", m_GroupName ?? "");
                    _cmd.Parameters.AddWithValue("@GroupAdmin", m_GroupAdminID ?? "");
                    _cmd.Parameters.AddWithValue("@Description", m_Description ?? "");
                    _cmd.Parameters.AddWithValue("@IsUse", m_IsUse);
                    _cmd.Parameters.AddWithValue("@Remark", m_Remark ?? "");
                    _cmd.Parameters.AddWithValue("@GroupID", m_GroupID ?? "");
                    _cmd.ExecuteNonQuery();
                    _conn.Close();
                }
                return true;
            }
            catch (Exception ee)
            {
                throw new Exception("用户组对象在修改过程中出错:" + ee.Message, ee);
            }
        }
        /*
         * SaveObj函数
         * 将创建过程或修改过程中的相关信息写入数据库，
         * 先对m_isCreateNew判断，如果为true则执行创建过程，否则执行修改过程
         * 无参数
         * 
         */
        public void SaveObj()
        {
            // The flag is cleared only after FunCreate returns, so a later SaveObj updates the
            // same row. If FunCreate throws, the flag stays set and the next SaveObj tries the
            // insert again.
            if (m_isCreateNew)
            {
                FunCreate();
                m_isCreateNew = false;
            }
            else
            {
                FunModify();
            }
        }
        /// <summary>
        /// 获取当前系统中所有用户组
        /// </summary>
        /// <returns></returns>
        public static SortedList<string, UserGroupBase> FunGetGroupCol()
        {
            try
            {
                SqlConnection _conn=new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand _cmd=_conn.CreateCommand();
                SqlDataReader _reader;
                List<String> _groupIDList=new List<string>(0);
                SortedList<String,UserGroupBase> _Groupcol=new SortedList<string,UserGroupBase>(0);
                using (_conn)
                {
                    // All IDs are collected and the connection closed before any group is loaded.
                    // Each UserGroupBase(string) then runs its own query on its own connection,
                    // one per group.
                    _cmd.CommandText = "SELECT GroupID FROM "+ZipClassName.GetLayerFullName(EnumLayerName.UserGroups);
                    _conn.Open();
                    _reader = _cmd.ExecuteReader();
                    while (_reader.Read())
                    {
                        _groupIDList.Add(_reader["GroupID"].ToString());
                    }
                    _conn.Close();
                }
                for (int i = 0; i < _groupIDList.Count; i++)
                {
                    String _strGroup= _groupIDList[i];
                    // SortedList orders by the string key with the default comparer, so "10" comes
                    // before "9"; a duplicate GroupID makes Add throw.
                    _Groupcol.Add(_strGroup, new UserGroupBase(_strGroup));
                }
                return _Groupcol;
            }
            catch
            {
                // Any failure, including a load error for a single group, yields an empty list, so
                // an empty result can't be told apart from a table with no groups.
                return new SortedList<string, UserGroupBase>(0);
            }
        }
        #endregion



    }
}
