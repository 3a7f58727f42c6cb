/*
 * Static helpers for plane geometry on coordinate pairs, byte conversion of files, serialized
 * objects and images, an aspect-preserving image resize, and SQL Server lookups through the
 * connection string in MSRPBaseConfig.Instance. The geometry and conversion helpers share no state
 * and mostly report failure by returning null, false or a sentinel instead of throwing. Each
 * database helper opens its own connection per call and builds table names through
 * ZipClassName.GetLayerFullName. Most database helpers rethrow errors wrapped with a Chinese
 * message, while FunGetBoreLimitDis swallows them. ConvertObjToByts and ConvertBytesToObj form a
 * pair, and reading is limited by the nested AllowedTypeBinder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using IXVOTEC.MSRP.SystemConfig;
using IXVOTEC.MSRP.ZipName;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace IXVOTEC.OIMS.MetadataLib
{
    /// <summary>
    /// 系统扩展函数
    /// </summary>
    public class OIMSAPI
    {
        /// <summary>
        /// 求出两点的角度
        /// </summary>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <returns></returns>
        public static double FunGetRealVertic(double X2, double Y2, double X1, double Y1)
        {
            // Returns the direction from (X1,Y1) to (X2,Y2) in radians, counterclockwise from the
            // +X axis; the second point comes first in the parameter list. Atan runs before the
            // vertical check, and with doubles a zero denominator gives infinity rather than an
            // exception.
            double Ang = Math.Atan((Y2 - Y1) / (X2 - X1));
            // Vertical pair: π/2 when the target is above, otherwise 3π/2, a case that includes
            // two identical points.
            if (X2 == X1)
            {
                if (Y2 > Y1)
                {
                    return Math.PI / 2;
                }
                else
                {
                    return Math.PI * 3 / 2;
                }
            }
            else
            {
                // Atan alone covers only (-π/2, π/2), so the signs of both differences pick the
                // quadrant. Results lie in (0, 2π]: a point due right (Y2==Y1, X2>X1) takes the
                // lower-right branch and returns 2π, not 0, and a point due left returns π.
                if (Y2 - Y1 > 0)
                {
                    if (X2 - X1 > 0)
                    {
                    }
                    else
                    {
                        //180+atan((y2-y1)/(x2-x1))
                        Ang = Math.PI - Math.Abs(Ang);
                    }
                }
                else
                {
                    // Example: from (0,0) to (1,-1) Atan gives -π/4, and this branch returns 2π -
                    // π/4 = 7π/4.
                    if (
                        X2 - X1 > 0)
                    {
                        //360+atan((y2-y1)/(x2-x1))
                        Ang = Math.PI * 2 - Math.Abs(Ang);
                    }
                    else
                    {
                        // Lower-left quadrant: from (0,0) to (-1,-1) Atan gives π/4, so the result
                        // is π + π/4 = 5π/4.
                        Ang = Math.PI + Math.Abs(Ang);
                    }
                }
                return Ang;
            }
        }

        /// <summary>
        /// 根据两点坐标转化为线性方程的参数
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <param name="k"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Boolean GetParaByTwoPnt(double X1, double Y1, double X2, double Y2, out double k, out double b)
        {
            try
            {
                // The out parameters are zeroed first so that every return path leaves them
                // assigned.
                k = 0;
                b = 0;
                if (X2 == X1)
                {
                    //竖直线无法表示为 y=kx+b
                    return false;
                }
                // Example: (0,1) and (2,5) give k = 4/2 = 2 and b = 5 - 2*2 = 1.
                k = (Y2 - Y1) / (X2 - X1);
                b = Y2 - k * X2;
                return true;
            }
            catch
            {
                // Any exception also reports failure, with k and b zeroed.
                k = 0;
                b = 0;
                return false;
            }
        }

        /// <summary>
        /// 坐标系旋转
        /// </summary>
        /// <param name="X">要获取的点的x坐标 </param>
        /// <param name="Y">要获取的点的y坐标 </param>
        /// <param name="CenterX">旋转中心点坐标</param>
        /// <param name="CenterY"></param>
        /// <param name="Angle">要旋转的角度</param>
        /// <param name="OutX"></param>
        /// <param name="OutY"></param>
        public static void RotatePnt(double X, double Y, double CenterX, double CenterY, double Angle, out double OutX, out double OutY)
        {
            try
            {
                // Angle is in degrees, and a positive value turns counterclockwise in a Y-up
                // system. A negative angle and a negative Atan2 result are both shifted into [0,
                // 2π).
                double pAngle = Angle * Math.PI / 180;
                double tmpAngle = 0;
                OutX = 0;
                OutY = 0;
                double tmpOutAng, RotatedLength;
                if (pAngle < 0)
                {
                    pAngle = Math.PI * 2 + pAngle;
                }
                // Works in polar form relative to the centre: the point's own angle plus the
                // rotation, at the same distance. Example: (2,1) about (1,1) by 90 gives offset
                // (1,0), angle 0 and length 1, so the output is about (1,2).
                X = X - CenterX;
                Y = Y - CenterY;
                tmpAngle = Math.Atan2(Y, X);
                if (tmpAngle < 0)
                {
                    tmpAngle = Math.PI * 2 + tmpAngle;
                }
                tmpOutAng = tmpAngle + pAngle;
                RotatedLength = Math.Sqrt(X * X + Y * Y);
                OutX = RotatedLength * Math.Cos(tmpOutAng) + CenterX;
                OutY = RotatedLength * Math.Sin(tmpOutAng) + CenterY;
            }
            catch
            {
                // Any exception yields the sentinel (-1,-1), which cannot be told apart from a
                // real result at that position.
                OutX = -1;
                OutY = -1;
            }
        }

        /// <summary>
        /// 获取服务器的当前时间
        /// </summary>
        /// <returns></returns>
        public static DateTime FunGetServerCurrentDate()
        {
            try
            {
                // Reads the time from the database server rather than from the local clock.
                using (SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
                {
                    SqlCommand oSqlCommand = conn.CreateCommand();
                    oSqlCommand.CommandText = "SELECT GetDate() ";
                    conn.Open();

                    // The value passes through ToString and Convert.ToDateTime under the current
                    // culture, so the returned time keeps whole seconds only.
                    string strDate = oSqlCommand.ExecuteScalar().ToString();
                    conn.Close();
                    return Convert.ToDateTime(strDate);
                }
            }
            catch (Exception ex)
            {
                // Every failure is rethrown with the original kept as InnerException.
                throw new Exception("获取服务器时间出错:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 将文件转换为Byte
        /// </summary>
        /// <returns></returns>
        public static byte[] ConvertFileToByes(string strFileName)
        {
            try
            {
                // A missing file gives null, the same result as a read failure.
                if (File.Exists(strFileName) == false)
                {
                    return null;
                }
                using (FileStream pFileStream = new FileStream(strFileName, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader pBinaryReader = new BinaryReader(pFileStream);
                    // The length is cast to Int32, so a file larger than Int32.MaxValue bytes
                    // makes Convert.ToInt32 throw, and the catch turns that into null.
                    byte[] bImageBytes = pBinaryReader.ReadBytes(Convert.ToInt32(pFileStream.Length));
                    pBinaryReader.Close();
                    pFileStream.Close();
                    return bImageBytes;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 将字节数组输出为文件
        /// </summary>
        /// <param name="FileBytes"></param>
        /// <param name="strFillName"></param>
        /// <returns></returns>
        public static bool ConvertBytesToFile(Byte[] FileBytes, string strFillName)
        {
            try
            {
                //如果文件已经存在，则先删除文件
                if (File.Exists(strFillName))
                {
                    // The old file is removed before writing, so if the write below throws (for
                    // example on a null array), the method returns false with the old file already
                    // gone and possibly an empty new one left.
                    File.Delete(strFillName);
                }
                using (FileStream pFileStream = File.Create(strFillName))
                {
                    BinaryWriter pBinaryWriter = new BinaryWriter(pFileStream);
                    pBinaryWriter.Write(FileBytes);
                    pBinaryWriter.Close();
                    pFileStream.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 将一个对象转换为字节流
        /// </summary>
        /// <param name="ObjInstance">对象</param>
        /// <returns>返回对象所对应的字节流</returns>
        public static byte[] ConvertObjToByts(object ObjInstance)
        {
            try
            {
                // Serializes with BinaryFormatter and no binder, and a type not marked
                // serializable throws, giving null. ConvertBytesToObj reads these bytes back only
                // if every type in the object graph passes AllowedTypeBinder.
                MemoryStream memInstance = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(memInstance, ObjInstance);
                return memInstance.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 将字节流转换为Object对象
        /// </summary>
        /// <param name="ObjBytes">字节流</param>
        /// <returns>返回转换后的Object对象</returns>
        public static object ConvertBytesToObj(byte[] ObjBytes)
        {
            try
            {
                MemoryStream memInstance = new MemoryStream(ObjBytes);
                BinaryFormatter bf = new BinaryFormatter();
                // The binder is set before Deserialize so that every type named in the stream is
                // checked, and a rejected type throws SerializationException.
                bf.Binder = new AllowedTypeBinder();
                return bf.Deserialize(memInstance);
            }
            catch (Exception ex)
            {
                // Failures here also show a message box before null is returned, so a rejected
                // type or a null array interrupts the user.
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 反序列化时只认可的类型：基本类型、object、字符串、日期、其数组与泛型集合，以及本系统（IXVOTEC）程序集的类型
        /// </summary>
        private sealed class AllowedTypeBinder : SerializationBinder
        {
            /// <summary>
            /// BinaryFormatter calls this for each type in the stream. Type.GetType with
            /// throwOnError false returns null for a name it cannot resolve, and that is rejected
            /// the same way as a disallowed type.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type pType = Type.GetType(typeName + ", " + assemblyName, false);
                if (pType == null || !IsAllowedType(pType))
                {
                    throw new SerializationException("不允许反序列化的类型:" + typeName);
                }
                return pType;
            }

            private static bool IsAllowedType(Type pType)
            {
                // Arrays are judged recursively by element type, so int[][] passes via int[] to
                // int.
                if (pType.IsArray)
                {
                    return IsAllowedType(pType.GetElementType());
                }
                // A generic type passes only when it is defined in System.Collections.Generic and
                // every type argument passes too. List<string> is accepted, while Nullable<int>
                // (namespace System) or a Dictionary whose value type comes from System.Drawing is
                // rejected.
                if (pType.IsGenericType)
                {
                    return pType.Namespace == "System.Collections.Generic" && Array.TrueForAll(pType.GetGenericArguments(), IsAllowedType);
                }
                // Assemblies are matched by the name prefix "IXVOTEC.", so every type in such an
                // assembly is accepted.
                return pType.IsPrimitive || pType.IsEnum || pType == typeof(object) || pType == typeof(string) || pType == typeof(decimal) || pType == typeof(DateTime)
                    || pType == typeof(TimeSpan) || pType == typeof(Guid) || pType.Assembly.GetName().Name.StartsWith("IXVOTEC.");
            }
        }

        /// <summary>
        /// 将一个图像转换为二进制字节流
        /// </summary>
        /// <param name="pImage">图像对象</param>
        /// <param name="pFormate">图像格式</param>
        /// <returns>返回的字节流</returns>
        public static byte[] ConvertImageToByte(Image pImage, System.Drawing.Imaging.ImageFormat pFormate)
        {
            try
            {
                // The stream receives the image encoded in the requested format, and ToArray
                // copies it out; a null image or an encoder failure yields null.
                MemoryStream ms = new MemoryStream();
                pImage.Save(ms, pFormate);
                return ms.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 从二进制字节流中还原图片
        /// </summary>
        /// <param name="ImageByte">图片的字节流</param>
        /// <returns>返回还原后的image对象</returns>
        public static Image ConvertImageFromByte(byte[] ImageByte)
        {
            try
            {
                // The MemoryStream is left undisposed because GDI+ needs the source stream of an
                // image loaded with FromStream to stay open for the image's lifetime.
                MemoryStream Image_Stream = new MemoryStream(ImageByte);
                // The cast fails for images that are not bitmaps, such as metafiles, and that case
                // returns null, like invalid bytes do.
                Bitmap bitmapImage = (Bitmap)Bitmap.FromStream(Image_Stream);
                bitmapImage.MakeTransparent();  //设置背景透明
                return bitmapImage;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 缩放图片，使图片不变形
        /// </summary>
        /// <param name="Heiht">高度</param>
        /// <param name="Width">宽度</param>
        /// <param name="pImg">图像对象</param>
        /// <returns>缩放后的图像对象</returns>
        public static System.Drawing.Image ZoomToImage(int Heiht, int Width, System.Drawing.Image pImg)
        {

            try
            {
                // Heiht comes before Width in the parameter list. The canvas is Width by Heiht and
                // is filled white, so any margin around the drawn image is white.
                System.Drawing.Image pCreateBitMap = new Bitmap(Width, Heiht);  //创建一个空白的图
                System.Drawing.Graphics pGraphics = Graphics.FromImage(pCreateBitMap);
                pGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.GammaCorrected;
                Rectangle oRectangle = new Rectangle();  //创建一个矩形与要传入的图片同样大小
                oRectangle.Height = pCreateBitMap.Height;
                oRectangle.Width = pCreateBitMap.Width;
                oRectangle.X = 0;
                oRectangle.Y = 0;
                pGraphics.FillRectangle(Brushes.White, oRectangle);  //创建的图的背景色为白色

                //用矩形来控制不同图类型的图的压缩倍数
                double HeihtCompressDbls = (double)pImg.Height / Heiht;
                double WidthCompressDbls = (double)pImg.Width / Width;
                double KeysValue = 1;
                // The larger of the two source-to-target ratios becomes the divisor, so the scaled
                // image fits the canvas on both axes, and small images are enlarged the same way.
                // Example: a source 200 wide and 400 high into 100×100 gives ratios 4 (height) and
                // 2 (width), so the divisor is 4 and the drawn size is 50×100.
                if (HeihtCompressDbls < WidthCompressDbls)
                {
                    KeysValue = WidthCompressDbls;
                }
                else
                {
                    KeysValue = HeihtCompressDbls;
                }

                // Only the horizontal offset is centred, and the image is always drawn at y = 0,
                // so a wide image sits at the top. In the example above x = (100 - 50) / 2 = 25,
                // and the int casts truncate fractional sizes.
                double NewWidth = (Width - pImg.Width / KeysValue) / 2;
                pGraphics.DrawImage(pImg, (int)NewWidth, 0, (int)(pImg.Width / KeysValue), (int)(pImg.Height / KeysValue));
                pGraphics.Dispose();
                return pCreateBitMap;
            }
            catch
            {
                // Any failure, such as a zero size rejected by the Bitmap constructor, returns the
                // input image unchanged rather than null.
                return pImg;
            }
        }

        /// <summary>
        /// 根据设计或施工工作面获取工程类型
        /// </summary>
        /// <param name="CurFaceType"></param>
        /// <returns></returns>
        public static SortedList<int, string> GetWorkClassNameList(EnumWorkFaceType CurFaceType)
        {
            string strSqlText = "";
            // Only ExcavatedWorkFace reads the Coal class table, and every other face type falls
            // through to the Dug table. The table name from GetLayerFullName is joined into the
            // SQL text.
            if (CurFaceType == EnumWorkFaceType.ExcavatedWorkFace)
            {
                string strWorkClass = ZipClassName.GetLayerFullName(EnumLayerName.CoalWorkClassName);
                //确定具体的工程
                strSqlText = "SELECT DISTINCT CoalClassID,CoalClassName FROM " + strWorkClass;
            }
            else
            {
                string strWorkClass = ZipClassName.GetLayerFullName(EnumLayerName.DugWorkClassName);
                //确定具体的工程
                strSqlText = "SELECT DISTINCT DugClassID,DugClassName FROM " + strWorkClass;
            }
            // Both branches select an ID and then a name, so that FunGetIDNameList can read
            // columns 0 and 1.
            return FunGetIDNameList(strSqlText);
        }

        /// <summary>
        /// 读取 ID、名称两列
        /// </summary>
        /// <param name="strSqlText"></param>
        /// <returns></returns>
        private static SortedList<int, string> FunGetIDNameList(string strSqlText)
        {
            SortedList<int, string> retList = new SortedList<int, string>();
            try
            {
                using (SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
                {
                    SqlCommand SqlCmd = new SqlCommand(strSqlText, conn);
                    conn.Open();
                    SqlDataReader SqlDR = SqlCmd.ExecuteReader();                    

                    while (SqlDR.Read())
                    {
                        // Column 0 must be a SQL int and column 1 a non-null string, or the typed
                        // getters throw. The SortedList keeps IDs in ascending order, and an ID
                        // that repeats with another name makes Add throw, which comes back as the
                        // wrapped exception.
                        retList.Add(SqlDR.GetInt32(0),SqlDR.GetString(1));
                    }
                    SqlDR.Close();
                    conn.Close();
                    return retList;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取ID、名称列表出错:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 获取掘进、施工工作组
        /// </summary>
        /// <param name="CurFaceType"></param>
        /// <returns></returns>
        public static SortedList<int, string> GetWorkTeamIDNameList(EnumWorkFaceType CurFaceType)
        {
            // Same face-type split as GetWorkClassNameList, applied to the team tables.
            if (CurFaceType == EnumWorkFaceType.ExcavatedWorkFace)
            {
                return FunGetIDNameList("SELECT DISTINCT CoalTeamID,CoalTeamName FROM " + ZipClassName.GetLayerFullName(EnumLayerName.CoalWorkTeamName));
            }
            return FunGetIDNameList("SELECT DISTINCT DugTeamID,DugTeamName FROM " + ZipClassName.GetLayerFullName(EnumLayerName.DugWorkTeamName));
        }

        /// <summary>
        /// 检查编号是否存在
        /// </summary>
        /// <param name="LayerName"></param>
        /// <param name="FieldName"></param>
        /// <param name="RecordID"></param>
        /// <returns></returns>
        public static bool CheckRecordExists(EnumLayerName LayerName, string FieldName, int RecordID)
        {
            // FieldName goes through QuoteSqlName because identifiers cannot be parameters, while
            // the ID is passed as the @RecordID parameter.
            string strSql = "SELECT " + QuoteSqlName(FieldName) + " FROM " + ZipClassName.GetLayerFullName(LayerName)
                + " WHERE " + QuoteSqlName(FieldName) + "=@RecordID";
            try
            {
                using (SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
                {
                    conn.Open();
                    SqlCommand SqlCmd = new SqlCommand(strSql, conn);
                    SqlCmd.Parameters.Add("@RecordID", SqlDbType.Int).Value = RecordID;
                    SqlDataReader SqlDR = SqlCmd.ExecuteReader();
                    // Any returned row means the value exists.
                    if (SqlDR.Read())
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("检查编号是否存在出错:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 获取指定数据类表的RecordID字段的最大值
        /// </summary>
        /// <param name="LayerName"></param>
        /// <param name="FieldName"></param>
        /// <returns></returns>
        public static int GetMaxRecordID(EnumLayerName LayerName, string FieldName)
        {
            // The query returns MAX + 1, the value after the largest: a largest value of 41 gives
            // 42.
            string strSql = "SELECT MAX(" + QuoteSqlName(FieldName) + ")+1 From " + ZipClassName.GetLayerFullName(LayerName);
            try
            {
                using (SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
                {
                    conn.Open();
                    SqlCommand SqlCmd = new SqlCommand(strSql, conn);
                    SqlDataReader SqlDR = SqlCmd.ExecuteReader();
                    // On an empty table MAX is NULL and so is NULL + 1, so the method returns 0.
                    if (SqlDR.Read() && !SqlDR.IsDBNull(0))
                    {
                        return Convert.ToInt32(SqlDR[0]);
                    }
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取最大编号出错:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 将字段名转换为SQL标识符
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        private static string QuoteSqlName(string strName)
        {
            // Wraps the name in square brackets and doubles each closing bracket, so a]b becomes
            // [a]]b]; null becomes [].
            return "[" + (strName ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 根据工作面、钻孔使用类型、钻孔类型ID获取煤层正、反向限界最小距离
        /// </summary>
        /// <param name="strFaceID"></param>
        /// <param name="pBoreUseType"></param>
        /// <param name="pBoreMeaType"></param>
        /// <param name="pLimitDis"></param>
        public static void FunGetBoreLimitDis(string strFaceID, EnumBoreUseType pBoreUseType, int pBoreMeaType,
            ref double pLimitDis)
        {
            // pLimitDis is ref, so the caller's value serves as the default and changes only when
            // a matching row has a non-empty LimitDis. Every exception, including one from a
            // non-numeric value, is swallowed and leaves pLimitDis as it was.
            string strTable = ZipClassName.GetLayerFullName(EnumLayerName.ZipWorkFaceCoalSeamRelaInfo);
            string strSql = "Select LimitDis From " + strTable + " Where FaceID=@FaceID And BoreUseType=@BoreUseType And BoreMeaType=@BoreMeaType";
            try
            {
                using (SqlConnection conn = new SqlConnection(MSRPBaseConfig.Instance.MSRPSdeDBConnString))
                {
                    conn.Open();
                    SqlCommand SqlCmd = new SqlCommand(strSql, conn);
                    SqlCmd.Parameters.Add("@FaceID", SqlDbType.VarChar).Value = strFaceID;
                    SqlCmd.Parameters.Add("@BoreUseType", SqlDbType.Int).Value =Convert.ToInt32(pBoreUseType);
                    SqlCmd.Parameters.Add("@BoreMeaType", SqlDbType.Int).Value = pBoreMeaType;

                    object oExcPara = SqlCmd.ExecuteScalar();
                    // A NULL column arrives as DBNull, whose ToString is empty, so it is skipped
                    // like a missing row; with several matching rows, ExecuteScalar takes the
                    // first.
                    if ((oExcPara != null) && (!string.IsNullOrEmpty(oExcPara.ToString())))
                        pLimitDis = Convert.ToDouble(oExcPara.ToString());
                    conn.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// 数值比较
        /// </summary>
        /// <param name="SrcValue"></param>
        /// <param name="DecValue"></param>
        /// <param name="pOper"></param>
        /// <returns></returns>
        public static bool FunCompareValue(double SrcValue, double DecValue, EnumOperation pOper)
        {
            bool bCompFlag = false;
            // Each EnumOperation case applies the operator shown, DengYu uses exact double
            // equality, and any other value returns false.
            switch (pOper)
            {
                case EnumOperation.DaYu:
                    bCompFlag = SrcValue > DecValue;
                    break;
                case EnumOperation.DaDengYu:
                    bCompFlag = SrcValue >= DecValue;
                    break;
                case EnumOperation.XiaoYu:
                    bCompFlag = SrcValue < DecValue;
                    break;
                case EnumOperation.XiaoDengYu:
                    bCompFlag = SrcValue <= DecValue;
                    break;
                case EnumOperation.DengYu:
                    bCompFlag = SrcValue == DecValue;
                    break;
                default:
                    bCompFlag = false;
                    break;
            }
            return bCompFlag;
        }

        /// <summary>
        /// 数值比较
        /// </summary>
        /// <param name="SrcValue">>></param>
        /// <param name="DecValue">>></param>
        /// <param name="CompSign">带比较的符号</param>
        /// <returns></returns>
        public static bool FunComparaValue(double SrcValue, double DecValue, string CompSign)
        {
            bool bCompFlag = false;
            // The sign string must match exactly, so anything else, including "<>" or a sign with
            // spaces, returns false.
            switch (CompSign)
            {
                case ">=":
                    bCompFlag = SrcValue >= DecValue;
                    break;
                case ">":
                    bCompFlag = SrcValue > DecValue;
                    break;
                case "<":
                    bCompFlag = SrcValue < DecValue;
                    break;
                case "<=":
                    bCompFlag = SrcValue <= DecValue;
                    break;
                case "=":
                    bCompFlag = SrcValue == DecValue;
                    break;
                default:
                    bCompFlag = false;
                    break;
            }
            return bCompFlag;
        }
    }

}
