/*
 * Reads, edits and writes department rows, where a department's direct children are the rows whose
 * code is its own code plus two more characters. A loading constructor reads the row, then builds
 * a loaded object for each direct child, whose constructor does the same, so the whole subtree
 * arrives at once. m_isCreateNew decides whether SaveObj inserts or updates, and it is the only
 * state under which DeptCode can change. Static helpers list the top-level codes under the
 * configured group and mine codes, build objects for them, and work out the next free child code.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using IXVOTEC.MSRP.SystemConfig;
using IXVOTEC.MSRP.ZipName;

namespace IXVOTEC.OIMS.MetadataLib
{
    /// <summary>
    /// Implements IOMISDbDataObj through SaveObj and DeleteObj, both of which throw wrapped
    /// exceptions on failure.
    /// </summary>
    public class DepartmentInfo : IOMISDbDataObj
    {
        /// <summary>
        /// 获取设置部门代码
        /// </summary>
        public string DeptCode
        {
            get { return m_DepartmentCode; }
            set
            {
                // Values are ignored unless the object is new, and SaveObj clears the flag after
                // inserting, so the code that every query filters on cannot change once the row
                // exists.
                if (m_isCreateNew)
                    m_DepartmentCode = value;
            }
        }
        /// <summary>
        /// 获取设置部门名称
        /// </summary>
        public string DeptName
        {
            get { return m_DeptName; }
            set { m_DeptName = value; }
        }
        /// <summary>
        /// 获取设置部门负责人
        /// </summary>
        public string DeptLeader
        {
            get { return m_Leader; }
            set { m_Leader = value; }
        }
        /// <summary>
        /// 获取设置部门分管负责人
        /// </summary>
        public string Assistant
        {
            get { return m_Assistant; }
            set { m_Assistant = value; }
        }
        /// <summary>
        /// 获取设置部门联系人
        /// </summary>
        public string DeptAdminID
        {
            get { return m_DeptAdminID; }
            set { m_DeptAdminID = value; }
        }
        /// <summary>
        /// 获取设置部门办公电话
        /// </summary>
        public string OfficeTelphoneNum
        {
            get { return m_OfficeTel; }
            set { m_OfficeTel = value; }
        }
        /// <summary>
        /// 获取设置部门地址
        /// </summary>
        public string DeptAddress
        {
            get { return m_Address; }
            set { m_Address = value; }
        }
        /// <summary>
        /// 获取设置部门电子邮箱
        /// </summary>
        public string DeptEMail
        {
            get { return m_EMail; }
            set { m_EMail = value; }
        }
        /// <summary>
        /// 获取设置部门人员数
        /// </summary>
        public int DeptMemberNum
        {
            get { return m_MemberNum; }
            set { m_MemberNum = value; }
        }
        /// <summary>
        /// 获取设置同级子部门集
        /// </summary>
        public SortedList<string, DepartmentInfo> ChildDeptmentCol
        {
            // Returns the live list, so callers that add or remove entries change this object's
            // collection. It is filled once at construction and is not reloaded by SaveObj or
            // DeleteObj.
            get { return m_ChildDepartmentCol; }
            set { }
        }
        /// <summary>
        /// 部门编码
        /// </summary>
        protected string m_DepartmentCode = "";
        /// <summary>
        /// 部门名称
        /// </summary>
        protected string m_DeptName = "";
        /// <summary>
        /// 部门负责人姓名
        /// </summary>
        protected string m_Leader = "";
        /// <summary>
        /// 部门分管负责人姓名
        /// </summary>
        protected string m_Assistant = "";
        /// <summary>
        /// 部门联系人
        /// </summary>
        protected string m_DeptAdminID = "";
        /// <summary>
        /// 部门办公电话号
        /// </summary>
        protected string m_OfficeTel = "";
        /// <summary>
        /// 部门地址
        /// </summary>
        protected string m_Address = "";
        /// <summary>
        /// 部门电子邮箱地址
        /// </summary>
        protected string m_EMail = "";
        /// <summary>
        /// 部门人数
        /// </summary>
        protected int m_MemberNum = 0;
        /// <summary>
        /// 子部门编码集
        /// </summary>
        protected SortedList<string, DepartmentInfo> m_ChildDepartmentCol = new SortedList<string, DepartmentInfo>(0);
        /// <summary>
        /// 是否新建标记
        /// </summary>
        protected bool m_isCreateNew = false;

        /// <summary>
        /// 新建对象构造函数
        /// </summary>
        public DepartmentInfo()
        {
            // No database read happens here: the code stays "" until set through DeptCode, the
            // child list is empty, and the first SaveObj inserts.
            m_isCreateNew = true;
        }
        /// <summary>
        /// 当前对象构造函数1
        /// </summary>
        /// <param name="strDepartCode"></param>
        /// <param name="IsCreate"></param>
        public DepartmentInfo(string strDepartCode, bool IsCreate)
        {
            // The code is stored before loading; a failed load is thrown to the caller.
            m_DepartmentCode = strDepartCode;
            m_isCreateNew = IsCreate;
            // With IsCreate true nothing is loaded, so the given code is kept for the insert and
            // every other field keeps its empty default.
            if (!m_isCreateNew)
            {
                this.FunGetDepartmentBaseInfo(m_DepartmentCode);
                // Base fields load first and children second. Each object built costs two queries,
                // so a subtree of 10 departments runs 20 queries before this constructor returns.
                m_ChildDepartmentCol = this.FunGetChildDepartment(m_DepartmentCode);
            }
        }
        /// <summary>
        /// 当前对象构造函数2
        /// </summary>
        /// <param name="strDepartCode"></param>
        public DepartmentInfo(string strDepartCode)
        {
            // Always loads from the database with m_isCreateNew left false, so SaveObj on this
            // object updates the row and never inserts it. An unknown code yields an object with
            // empty fields rather than an error; a failed load is thrown to the caller.
            m_DepartmentCode = strDepartCode;
            this.FunGetDepartmentBaseInfo(m_DepartmentCode);
            // The children are built through this same constructor, so the recursion stops only at
            // departments whose child query returns no rows.
            m_ChildDepartmentCol = this.FunGetChildDepartment(m_DepartmentCode);
        }

        /// <summary>
        /// 获取基本属性
        /// </summary>
        /// <param name="strDepartmentCode"></param>
        private void FunGetDepartmentBaseInfo(string strDepartmentCode)
        {
            // Any failure, such as a missing column or a lost connection, is thrown to the caller.
            // A null MemberNum is read as 0.
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                SqlDataReader sr;

                // The table name comes from the layer name helper, and the code is sent as a
                // parameter with null treated as "".
                string strSqlClause = "SELECT * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.DepartmentInfo) + " WHERE DeptCode=@DeptCode";
                Comm.Parameters.AddWithValue("@DeptCode", strDepartmentCode ?? "");

                // The using block disposes the connection even when a read throws, so the explicit
                // Close only matters on the normal path.
                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    sr = Comm.ExecuteReader();
                    // With no matching row the fields keep the values they already hold, which are
                    // the empty defaults on a new object. With several rows, the last one read
                    // wins.
                    while (sr.Read())//只能有一条记录
                    {
                        //赋值
                        m_Address = sr["Address"].ToString();
                        // The column is AsistLeader; FunModify and FunCreate use the same name, so
                        // all three must change together.
                        m_Assistant = sr["AsistLeader"].ToString();
                        m_DeptAdminID = sr["DeptAdminID"].ToString();
                        m_DeptName = sr["DeptName"].ToString();
                        
                        m_EMail = sr["EMail"].ToString();
                        m_Leader = sr["Leader"].ToString();
                        // This is a direct unboxing cast, so the column must hold a SQL int or NULL.
                        m_MemberNum = sr["MemberNum"] == DBNull.Value ? 0 : (int)sr["MemberNum"];
                        m_OfficeTel = sr["OfficeTel"].ToString();
                    }
                    Conn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("部门对象在读取过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 取得指定部门的子部门信息(下一级)
        /// </summary>
        /// <param name="strParentDepartmentCode"></param>
        /// <returns></returns>
        protected SortedList<string, DepartmentInfo> FunGetChildDepartment(string strParentDepartmentCode)
        {
            // Any failure is thrown to the caller, so "no children" and "query failed" can be told
            // apart.
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                SqlDataReader sr;

                List<string> ListDepartmentCode = new List<string>(0);

                SortedList<string, DepartmentInfo> ListDepartInfos = new SortedList<string, DepartmentInfo>(0);

                // The two underscores match exactly two characters of any kind, unlike the
                // digit-only pattern used by the static helpers. For parent "01" it matches "0100"
                // and "01AB" but not "01" or "010203". Underscores or percent signs inside the
                // parent code also act as wildcards, and an empty parent matches every
                // two-character code.
                string strSqlClause = "SELECT DeptCode FROM " + ZipClassName.GetLayerFullName(EnumLayerName.DepartmentInfo) + " WHERE DeptCode LIKE @ParentCode + '__'";
                Comm.Parameters.AddWithValue("@ParentCode", strParentDepartmentCode ?? "");
                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    sr = Comm.ExecuteReader();
                    while (sr.Read())
                    {
                        //赋值
                        ListDepartmentCode.Add(sr["DeptCode"].ToString());
                    }
                    Conn.Close();
                }

                // Children are built only after this reader and connection are closed, so the
                // nested constructors' own queries never run while this connection is still open.
                for (int i = 0; i < ListDepartmentCode.Count; i++)
                {
                    string strCode = ListDepartmentCode[i];
                    // SortedList.Add throws on a duplicate key. That exception is thrown on to the
                    // caller.
                    ListDepartInfos.Add(strCode, new DepartmentInfo(strCode));
                }
                // Keys are the child codes, ordered by the default string comparer, and each value
                // is a fully loaded DepartmentInfo.
                return ListDepartInfos;
            }
            catch (Exception e)
            {
                // Errors from nested child loads pass through here again, so a failure deep in the
                // tree arrives wrapped once per level.
                throw new Exception("获取子部门出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 获取部门用户
        /// </summary>
        /// <returns></returns>
        public List<string> FunGetDepartmentUser()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                SqlDataReader sr;

                // Only users whose DeptCode equals this code are returned; users of child
                // departments are not included. The query has no ORDER BY, so the order of login
                // IDs is not fixed.
                string strSqlClause = "SELECT LoginID FROM " + ZipClassName.GetLayerFullName(EnumLayerName.UsersInfo) + " WHERE DeptCode=@DeptCode";
                Comm.Parameters.AddWithValue("@DeptCode", m_DepartmentCode ?? "");

                List<string> ListUsers = new List<string>(0);

                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    sr = Comm.ExecuteReader();
                    while (sr.Read())
                    {
                        ListUsers.Add(sr["LoginID"].ToString());
                    }
                    Conn.Close();
                }
                // An empty list means the query ran and found no users; failures throw instead.
                return ListUsers;
            }
            catch (Exception e)
            {
                // The message holds only the fixed text here; the cause is kept as the inner
                // exception.
                throw new Exception("获取部门用户出错:",e);
            }
        }
        /// <summary>
        /// 检测对象在库中是否已经存在
        /// </summary>
        /// <returns></returns>
        public bool FunIsKeyExist()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                string strSqlClause = "SELECT Count(*) AS A FROM "
                        + ZipClassName.GetLayerFullName(EnumLayerName.DepartmentInfo)
                        + " WHERE DeptCode=@DeptCode";
                Comm.Parameters.AddWithValue("@DeptCode", m_DepartmentCode ?? "");

                int CountI = 0;
                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    // SQL Server returns COUNT(*) as an int, which is what the unboxing cast
                    // needs.
                    CountI = (int)Comm.ExecuteScalar();
                    Conn.Close();
                }
                if (CountI > 0)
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
                // Any failure, including a lost connection, is reported as the key existing.
                // SaveObj does not call this method.
                return true;
            }
        }

        #region IOMISDbDataObj 成员
        /// <summary>
        /// 保存对象（修改或插入）
        /// </summary>
        public void SaveObj()
        {
            // FunCreate and FunModify throw wrapped exceptions, which reach the caller.
            if (m_isCreateNew)
            {
                // No existence check is made before inserting, so an existing code is left to the
                // database, and any error it raises arrives wrapped.
                FunCreate();
                // Cleared only after FunCreate returns; if the insert throws, the flag stays true
                // and the next save tries the insert again.
                m_isCreateNew = false;
            }
            else
            {
                // Updating a code with no row changes nothing and reports nothing.
                FunModify();
            }
        }
        /// <summary>
        /// 修改对象
        /// </summary>
        protected virtual bool FunModify()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                string strSqlClause = "UPDATE "
                                    + ZipClassName.GetLayerFullName(EnumLayerName.DepartmentInfo)
                                    + " SET DeptName=@DeptName,Leader=@Leader"
                                    + ",AsistLeader=@AsistLeader,DeptAdminID=@DeptAdminID"
                                    + ",OfficeTel=@OfficeTel,Address=@Address"
                                    + ",EMail=@EMail,MemberNum=@MemberNum"
                                    + " WHERE DeptCode=@DeptCode";
                Comm.Parameters.AddWithValue("@DeptName", m_DeptName ?? "");
                Comm.Parameters.AddWithValue("@Leader", m_Leader ?? "");
                Comm.Parameters.AddWithValue("@AsistLeader", m_Assistant ?? "");
                Comm.Parameters.AddWithValue("@DeptAdminID", m_DeptAdminID ?? "");
                Comm.Parameters.AddWithValue("@OfficeTel", m_OfficeTel ?? "");
                Comm.Parameters.AddWithValue("@Address", m_Address ?? "");
                Comm.Parameters.AddWithValue("@EMail", m_EMail ?? "");
                // Passed as an int, so the column keeps the integer type that the read's unboxing
                // cast expects.
                Comm.Parameters.AddWithValue("@MemberNum", m_MemberNum);
                Comm.Parameters.AddWithValue("@DeptCode", m_DepartmentCode ?? "");

                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    Comm.ExecuteNonQuery();
                    Conn.Close();
                }
                // Failures throw, so this method only ever returns true.
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("部门对象在修改过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 创建新对象
        /// </summary>
        /// <returns></returns>
        protected virtual bool FunCreate()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                // Only this department's own row is written; the child collection is never saved
                // by this object.
                string strSqlClause = "INSERT INTO "
                                    + ZipClassName.GetLayerFullName(EnumLayerName.DepartmentInfo)
                                    + "(DeptCode,DeptName,Leader,AsistLeader,DeptAdminID,OfficeTel,Address,EMail,MemberNum)"
                                    + "VALUES(@DeptCode,@DeptName,@Leader,"
                                    + "@AsistLeader,@DeptAdminID,@OfficeTel,@Address,"
                                    + "@EMail,@MemberNum)";
                Comm.Parameters.AddWithValue("@DeptCode", m_DepartmentCode ?? "");
                Comm.Parameters.AddWithValue("@DeptName", m_DeptName ?? "");
                Comm.Parameters.AddWithValue("@Leader", m_Leader ?? "");
                Comm.Parameters.AddWithValue("@AsistLeader", m_Assistant ?? "");
                Comm.Parameters.AddWithValue("@DeptAdminID", m_DeptAdminID ?? "");
                Comm.Parameters.AddWithValue("@OfficeTel", m_OfficeTel ?? "");
                Comm.Parameters.AddWithValue("@Address", m_Address ?? "");
                Comm.Parameters.AddWithValue("@EMail", m_EMail ?? "");
                Comm.Parameters.AddWithValue("@MemberNum", m_MemberNum);

                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    Comm.ExecuteNonQuery();
                    Conn.Close();
                }
                // As in FunModify, the result is always true whenever the method returns.
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("部门对象在创建过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 删除对象
        /// </summary>
        /// <returns></returns>
        public virtual void DeleteObj()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                string strSqlClause = "DELETE FROM "
                                    + ZipClassName.GetLayerFullName(EnumLayerName.DepartmentInfo)
                                    + " WHERE DeptCode=@DeptCode";
                // Only the row with exactly this code is deleted. Child rows with longer codes and
                // user rows with this DeptCode are not touched here. The in-memory fields stay as
                // they were, and m_isCreateNew stays false, so a later SaveObj runs an update that
                // matches no row.
                Comm.Parameters.AddWithValue("@DeptCode", m_DepartmentCode ?? "");

                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    Comm.ExecuteNonQuery();
                    Conn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("部门对象在删除过程中出错:" + e.Message, e);
            }
        }
        #endregion
        /// <summary>
        /// 获取人数
        /// </summary>
        private int FunGetMemberNum()
        {
            try
            {
                return 0;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 取得当前数据库中所有的子部门
        /// </summary>
        /// <returns></returns>
        public static List<string> FunGetAllTopChildDepartCode()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                SqlDataReader sr;

                List<string> ListDepartmentCode = new List<string>(0);

                string strSqlClause = "SELECT DeptCode FROM " 
                    + ZipClassName.GetLayerFullName(EnumLayerName.DepartmentInfo) 
                    + " WHERE DeptCode LIKE @GroupCode + '[0-9][0-9]' OR DeptCode LIKE @GroupCode + @MineCode + '[0-9][0-9]'";
                Comm.Parameters.AddWithValue("@GroupCode", ZipClassName.GroupCode ?? "");
                Comm.Parameters.AddWithValue("@MineCode", ZipClassName.MineCode ?? "");
                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    sr = Comm.ExecuteReader();
                    while (sr.Read())
                    {
                        //赋值
                        ListDepartmentCode.Add(sr["DeptCode"].ToString());
                    }
                    Conn.Close();
                }
                return ListDepartmentCode;
            }
            catch
            {
                // A failed query returns the same empty list as a query that matched nothing.
                return new List<string>(0);
            }
        }
        /// <summary>
        /// 取得新部门编号
        /// </summary>
        /// <param name="strParentDeptCode"></param>
        /// <returns></returns>
        public static string FunCreateNewDepartmentCodeByParent(string strParentDeptCode)
        {
            // There is no try block here, so connection, query and parse errors reach the caller
            // unwrapped.
            SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
            SqlCommand Comm = Conn.CreateCommand();

            string strSqlClause = "SELECT MAX(DeptCode) AS A FROM "
                    + ZipClassName.GetLayerFullName(EnumLayerName.DepartmentInfo)
                    + " WHERE DeptCode LIKE @ParentCode + '[0-9][0-9]'";
            Comm.Parameters.AddWithValue("@ParentCode", strParentDeptCode ?? "");

            int nNextChildNum = 0;

            using (Conn)
            {
                Comm.CommandText = strSqlClause;
                Conn.Open();
                // With no matching row MAX yields NULL, which arrives as DBNull, and
                // Convert.ToString turns that into "", the case the next line maps to 0.
                string strMaxCode = Convert.ToString(Comm.ExecuteScalar());
                // Every matched code is the parent plus two digits, so the string MAX is also the
                // numeric maximum, and the last two characters always parse.
                nNextChildNum = strMaxCode == "" ? 0 : Convert.ToInt32(strMaxCode.Substring(strMaxCode.Length - 2)) + 1;
                Conn.Close();
            }
            // The next code is one past the highest two-digit child number, zero-padded to two
            // digits. For example, children 00 and 02 under "01" produce "0103", and no children
            // produce "0100". A number of 100 or more gives three digits, which no longer matches
            // the child pattern.
            return strParentDeptCode + nNextChildNum.ToString("00");
        }
        /// <summary>
        /// 获取数据库中目前集团子部门内容
        /// </summary>
        /// <returns></returns>
        public static SortedList<string, DepartmentInfo> FunGetAllTopChildDepartmentInfo()
        {
            try
            {
                List<string> ListDeparts = FunGetAllTopChildDepartCode();
                SortedList<string, DepartmentInfo> ListDepartInfos = new SortedList<string, DepartmentInfo>(0);
                for (int i = 0; i < ListDeparts.Count; i++)
                {
                    string strCode = ListDeparts[i];
                    // Each object loads its own subtree, so a duplicate key or a failed load
                    // anywhere throws into the catch below.
                    ListDepartInfos.Add(strCode, new DepartmentInfo(strCode));
                }
                return ListDepartInfos;
            }
            catch
            {
                // Any failure discards the objects already built and returns an empty list, the
                // same result as having no top-level departments.
                return new SortedList<string, DepartmentInfo>(0);
            }
        }
    }
}
