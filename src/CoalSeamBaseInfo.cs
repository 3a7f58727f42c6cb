using System;
using System.Data.SqlClient;

using IXVOTEC.MSRP.SystemConfig;
using IXVOTEC.MSRP.ZipName;

namespace IXVOTEC.OIMS.MetadataLib
{
    /// <summary>
    /// 煤层基本信息
    /// 中间不涉及空间特征信息
    /// </summary>
    public class CoalSeamBaseInfo : IOMISDbDataObj
    {
        /// <summary>
        /// 获取煤层编码
        /// </summary>
        public string CoalSeamCode
        {
            // Coal seam record keyed by CoalSeamCode. It holds only attribute fields; spatial data
            // is referred to by name through FeatureDsName.
            get { return m_CoalSeamCode; }
            set
            {
                // As with DeptCode, the key can only be changed while the object is new, so
                // updates and deletes always target the row it was loaded with.
                if (m_isCreateNew)
                    m_CoalSeamCode = value;
            }
        }
        /// <summary>
        /// 获取设置煤层所属引用单位编码
        /// </summary>
        public string RegionCode
        {
            get { return m_RegionCode; }
            set { m_RegionCode = value; }
        }
        /// <summary>
        /// 获取设置煤层名称
        /// </summary>
        public string CoalSeamName
        {
            get { return m_CoalSeamName; }
            set { m_CoalSeamName = value; }
        }
        /// <summary>
        /// 获取设置地理特征数据集名称
        /// </summary>
        public string FeatureDsName
        {
            get { return m_FeatureDsName; }
            set { m_FeatureDsName = value; }
        }

        /// <summary>
        /// 煤层编码
        /// </summary>
        protected string m_CoalSeamCode = "";
        /// <summary>
        /// 煤层所属引用单位编码
        /// </summary>
        protected string m_RegionCode = "";
        /// <summary>
        /// 煤层名称
        /// </summary>
        protected string m_CoalSeamName = "";
        /// <summary>
        /// 对应的地理特征数据集名称
        /// </summary>
        protected string m_FeatureDsName = "";
        /// <summary>
        /// 是否新建标记
        /// </summary>
        protected bool m_isCreateNew = false;

        /// <summary>
        /// 初始化对象（非新建）
        /// </summary>
        /// <param name="strCoalSeamCode">煤层编码</param>
        public CoalSeamBaseInfo(string strCoalSeamCode)
        {
            // FunGetBaseInfo throws when loading fails; an unknown code still produces an object
            // with empty fields.
            m_CoalSeamCode = strCoalSeamCode;
            FunGetBaseInfo(m_CoalSeamCode);
        }
        /// <summary>
        /// 构造新对象的调用函数
        /// </summary>
        /// <param name="strCoalSeamCode">煤层编码</param>
        /// <param name="IsCreateNew">是否新建</param>
        public CoalSeamBaseInfo(string strCoalSeamCode, bool IsCreateNew)
        {
            m_CoalSeamCode = strCoalSeamCode;
            m_isCreateNew = IsCreateNew;
            if (!m_isCreateNew)
            {
                FunGetBaseInfo(m_CoalSeamCode);
            }
        }
        /// <summary>
        /// 获取对象属性
        /// </summary>
        /// <param name="strCoalSeamCode"></param>
        protected virtual void FunGetBaseInfo(string strCoalSeamCode)
        {
            // Errors are thrown to the caller. When no row matches the fields keep their empty
            // defaults; when several rows match, the last one read wins.
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                SqlDataReader sr;

                string strSqlClause = "SELECT * FROM " + ZipClassName.GetLayerFullName(EnumLayerName.CoalSeamInfo) + " WHERE CoalSeamCode=@CoalSeamCode";
                Comm.Parameters.AddWithValue("@CoalSeamCode", strCoalSeamCode ?? "");

                using (Conn)
                {
                    Comm.CommandText = strSqlClause;
                    Conn.Open();
                    sr = Comm.ExecuteReader();
                    while (sr.Read())//只能有一条记录
                    {
                        //赋值
                        m_RegionCode = sr["RegionCode"].ToString();
                        m_CoalSeamName = sr["CoalSeamName"].ToString();
                        m_FeatureDsName = sr["FeatureDsName"].ToString();
                    }
                    Conn.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("煤层对象在读取过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 修改对象
        /// </summary>
        protected virtual void ModifyThisObj()
        {
            // Errors are thrown to the caller. Updating a code that has no row changes nothing and
            // does not report it.
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                string strSqlClause = "UPDATE " + ZipClassName.GetLayerFullName(EnumLayerName.CoalSeamInfo)
                    + " SET RegionCode=@RegionCode,CoalSeamName=@CoalSeamName,FeatureDsName=@FeatureDsName WHERE CoalSeamCode=@CoalSeamCode";
                Comm.Parameters.AddWithValue("@RegionCode", m_RegionCode ?? "");
                Comm.Parameters.AddWithValue("@CoalSeamName", m_CoalSeamName ?? "");
                Comm.Parameters.AddWithValue("@FeatureDsName", m_FeatureDsName ?? "");
                Comm.Parameters.AddWithValue("@CoalSeamCode", m_CoalSeamCode ?? "");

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
                throw new Exception("煤层对象在修改过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 创建新对象
        /// </summary>
        protected virtual void CreateNewObj()
        {
            // GroupCode and MineCode come from the shared ZipClassName settings, not from this
            // object. Because they are not read back on load, ModifyThisObj never changes them.
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                string strSqlClause = "INSERT INTO " + ZipClassName.GetLayerFullName(EnumLayerName.CoalSeamInfo)
                    + "(CoalSeamCode,RegionCode,GroupCode,MineCode,CoalSeamName,FeatureDsName)"
                    + "VALUES(@CoalSeamCode,@RegionCode,@GroupCode,@MineCode,@CoalSeamName,@FeatureDsName)";
                Comm.Parameters.AddWithValue("@CoalSeamCode", this.m_CoalSeamCode ?? "");
                Comm.Parameters.AddWithValue("@RegionCode", m_RegionCode ?? "");
                Comm.Parameters.AddWithValue("@GroupCode", ZipClassName.GroupCode ?? "");
                Comm.Parameters.AddWithValue("@MineCode", ZipClassName.MineCode ?? "");
                Comm.Parameters.AddWithValue("@CoalSeamName", m_CoalSeamName ?? "");
                Comm.Parameters.AddWithValue("@FeatureDsName", m_FeatureDsName ?? "");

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
                throw new Exception("煤层对象在创建过程中出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// 检测对象在库中是否已经存在
        /// </summary>
        /// <returns></returns>	
        public bool FunIsKeyExist()
        {
            // A failure is thrown to the caller, so SaveObj neither inserts nor passes silently.
            SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
            SqlCommand Comm = Conn.CreateCommand();

            string strSqlClause = "SELECT Count(*) AS A FROM "
                    + ZipClassName.GetLayerFullName(EnumLayerName.CoalSeamInfo)
                    + " WHERE CoalSeamCode=@CoalSeamCode";
            Comm.Parameters.AddWithValue("@CoalSeamCode", m_CoalSeamCode ?? "");

            int CountI = 0;
            using (Conn)
            {
                Comm.CommandText = strSqlClause;
                Conn.Open();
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
        #region IOMISDbDataObj 成员

        public void SaveObj()
        {
            // Existing objects are updated directly. New objects are inserted only if the key
            // is absent. Failures reach the caller.
            if (m_isCreateNew==false)
            {
                ModifyThisObj();
            }
            else
            {
                // If the key already exists, nothing is written and m_isCreateNew stays true, so
                // the next save runs the check again instead of updating the row. If the check
                // or the insert fails, the flag stays true too.
                if (FunIsKeyExist() == false)
                {
                    CreateNewObj();
                    m_isCreateNew = false;
                }
            }
        }

        /// <summary>
        /// Failures are thrown to the caller.
        /// </summary>
        public void DeleteObj()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString);
                SqlCommand Comm = Conn.CreateCommand();

                string strSqlClause = "DELETE FROM "
                                    + ZipClassName.GetLayerFullName(EnumLayerName.CoalSeamInfo)
                                    + " WHERE CoalSeamCode=@CoalSeamCode";
                Comm.Parameters.AddWithValue("@CoalSeamCode", m_CoalSeamCode ?? "");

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
                throw new Exception("煤层对象在删除过程中出错:" + e.Message, e);
            }
        }
        #endregion
    }
}
