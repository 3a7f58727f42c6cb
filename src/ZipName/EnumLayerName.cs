/*
 * Table names by member: ZipClassName.GetLayerFullName writes the member's own name into the full
 * table name, so renaming a member changes which table is reached.
 */
namespace IXVOTEC.MSRP.ZipName
{
    /// <summary>
    /// 数据表名称：每个成员对应同名数据表（用户表与 UsersInfo 为同一张用户表）
    /// </summary>
    public enum EnumLayerName
    {
        CoalWorkClassName,
        DugWorkClassName,
        CoalWorkTeamName,
        DugWorkTeamName,
        ZipWorkFaceCoalSeamRelaInfo,
        CoalSeamInfo,
        DepartmentInfo,
        UsersInfo,
        矿井信息表,
        用户表,
        UserGroups,
        SUserMemebers,
        MSRP_SMOC_EmployeeCode,
        MSRP_SMOC_UserPower,
        MSRP_SMOC_MenuCode,
    }
}
