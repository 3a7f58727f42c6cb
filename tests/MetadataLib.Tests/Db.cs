using System.Data.SqlClient;
using IXVOTEC.MSRP.SystemConfig;
using IXVOTEC.MSRP.ZipName;
using Xunit;

// every database test shares the stand-in's one database
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IXVOTEC.OIMS.MetadataLib.Tests
{
    /// <summary>
    /// Puts in the rows that the library reads but never writes, through SqlClient as a caller would;
    /// the values are the parameters @p0, @p1, ...
    /// </summary>
    internal static class Db
    {
        public static string Table(EnumLayerName LayerName)
        {
            return ZipClassName.GetLayerFullName(LayerName);
        }

        public static object Scalar(string strSql, params object[] values)
        {
            using (SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
            {
                SqlCommand cmd = new SqlCommand(strSql, conn);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
