/*
 * Holds shared constants and static lookup values: group names, display names paired with integer
 * codes, number and date format strings, sentinel values, and the comparison signs and aggregate
 * functions allowed in formulas. The static constructor fills the non-constant members before the
 * class is first used, so every read sees them initialized.
 */
using System;
using System.Collections.Generic;
using IXVOTEC.OIMS.MetadataLib;
using IXVOTEC.MSRP.SystemConfig;
namespace IXVOTEC.OIMS.MetadataLib
{
    public static class WFPDataType
    {
        /// <summary>
        /// 默认系统管理员组名称
        /// </summary>
        public const String CAdminGroupName = "系统管理员";    //系统管理员组
        /// <summary>
        /// 默认数据库管理员组名称
        /// </summary>
        public const String CDBAGroupName = "数据库管理员";   //默认数据组管理员组
        /// <summary>
        /// Each display name pairs with the Int32 code of the same stem below: 煤巷掘进 0, 石门掘进 1,
        /// 采煤工作面 2.
        /// </summary>
        public const String CCoalDugName = "煤巷掘进";
        public const String CCrossDugName = "石门掘进";
        public const String CExcavatedName = "采煤工作面";
        public const Int32 CCoalDugValue = 0;
        public const Int32 CCrossDugValue = 1;
        public const Int32 CExcavatedValue = 2;
        public const String CRightDirectName = "正向";  //时间正向
        public const String CLeftDirectName = "反向";   //时间反向
        public const String CSirenDnagerName = "危险";
        public const String CSirenNoDangerName = "无危险";
        public const String CForecastRedAlertName = "红色警报";
        public const String CForecastYellowAlertName = "橙色警报";
        public const String CForecastGreenAlertName = "绿色警报";
        public const String CPrewarningStepForecastName = "预测";
        public const String CPrewarningStepCheckoutName = "效检";
        public const String CGuiDimensionWorkFaceName = "工作面";   //维度：工作面
        public const String CGuiDimensionBoreName = "钻孔";   //维度：钻孔
        public const String CGuiDimensionBoreDepthName = "孔深";      //维度：钻孔孔深
        public const Int32 CRightDirectValue = 0;         //时间正向
        public const Int32 CLeftDirectValue = 1;          //时间反向。
        /// <summary>
        /// Here the finished state is 1 and working is 0, while for direction the right value is 0
        /// and the left is 1.
        /// </summary>
        public const String CDugFaceFinishedName = "已掘完";
        public const Int32 CDugFaceFinishedValue = 1;      //掘进作业已掘完
        public const String CDugFaceIsWorkingName = "正在作业";
        public const Int32 CDugFaceIsWorkingValue = 0;     //掘进作业正在作业
        /// <summary>
        /// Format strings for ToString: two or four decimals, and a 24-hour date with seconds.
        /// </summary>
        public const String CLowFloatFormat = "0.00";
        public const String CHighFloatFormat = "0.0000";
        public const String CDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// 表示错误的指标值
        /// </summary>
        public const Double CErrorGuiValue = 0;
        /// <summary>
        /// 浮点数比较设置值
        /// </summary>
        public const Double CFloatDifference = 0.00001;
        /// <summary>
        /// Sentinel date, set to midnight on 1900-01-01 by the static constructor.
        /// </summary>
        public static DateTime CErrorDate;
        /// <summary>
        /// 指标公式中定量指标允许的比较符号
        /// </summary>
        public static string[] CDependQulGuiCompSigns;
        /// <summary>
        /// 指标公式中定性指标允许的比较符号
        /// </summary>
        public static string[] CDependQunGuiCompSigns;
        /// <summary>
        /// Keys are SQL aggregate names and values their Chinese labels; being a SortedList, it
        /// enumerates in key order: AVG, COUNT, MAX, MIN, STDEV, SUM, VAR.
        /// </summary>
        public static SortedList<string, string> CAllowConvergeFunc;
        public static string CASBFunc;
        /// <summary>
        /// 需要进行替换的指标公式中的特殊字符
        /// </summary>
        public static string[] CGuiNameLatinChar;
        

        static WFPDataType()
        {
            CErrorDate = new DateTime(1900, 1, 1);

            CDependQulGuiCompSigns = new String[2] { "=", "<>" };

            CDependQunGuiCompSigns = new String[4] { ">", ">=", "<=", "<" };

            CAllowConvergeFunc = new SortedList<string, string>();

            CASBFunc = "ABS";

            CGuiNameLatinChar = new string[1] { "Δ" };  

            // A duplicate key would throw inside the static constructor and make every later use
            // of the class fail with TypeInitializationException.
            CAllowConvergeFunc.Add("MAX", "最大值");
            CAllowConvergeFunc.Add("MIN", "最小值");
            CAllowConvergeFunc.Add("AVG", "平均值");
            CAllowConvergeFunc.Add("SUM", "和");
            CAllowConvergeFunc.Add("COUNT", "个数");
            CAllowConvergeFunc.Add("STDEV", "统计标准偏差");
            CAllowConvergeFunc.Add("VAR", "统计方差");

            // Sets the same date again by parsing, so the final value is still 1900-01-01.
            CErrorDate = Convert.ToDateTime("1900-01-01");
        }
    }
}
