/*
 * Builds a small department tree, a user group with one menu power and a user in the child
 * department, saving each through the library. It then reloads the top department, the user and
 * the group by key and prints what comes back. The steps run in dependency order: the top
 * department's DeptCode seeds the child's code, and the group's GroupID, read after its SaveObj,
 * is given to the power and the user.
 */
using System;
using System.Text;
using IXVOTEC.MSRP.ZipName;
using IXVOTEC.OIMS.MetadataLib;

namespace IXVOTEC.OIMS.MetadataLib.Example
{
    /// <summary>
    /// MetadataLib's example: creates a department with a child department, a user of the child department and
    /// a user group with a menu power, then prints them as the library reads them back from the database.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // A UTF-8 encoding without a byte order mark, so the Chinese names print as text and
            // no marker bytes lead the output.
            Console.OutputEncoding = new UTF8Encoding(false);
            // ZipClassName.GroupCode comes from the GroupCode setting, so the top department's
            // code is made under the configured group.
            DepartmentInfo pTop = new DepartmentInfo(DepartmentInfo.FunCreateNewDepartmentCodeByParent(ZipClassName.GroupCode), true);
            pTop.DeptName = "生产技术部";
            pTop.SaveObj();
            DepartmentInfo pChild = new DepartmentInfo(DepartmentInfo.FunCreateNewDepartmentCodeByParent(pTop.DeptCode), true);
            pChild.DeptName = "地测科";
            pChild.SaveObj();

            UserGroupBase pGroup = new UserGroupBase();
            pGroup.GroupName = "地测组";
            pGroup.SaveObj();
            UserPowerBaseItemInfo pPower = new UserPowerBaseItemInfo();
            pPower.PowerGroupID = pGroup.GroupID;
            pPower.PowerType = enuPowerType.MenuPower;
            pPower.MenuID = "0101";
            pPower.FunCreatePower();

            UserBaseInfo pUser = new UserBaseInfo();
            pUser.LoginName = "dice";
            pUser.Name = "测量员";
            pUser.Password = "dc-2026";
            pUser.DeptCode = pChild.DeptCode;
            pUser.UserGroupID = pGroup.GroupID;
            pUser.SaveObj();

            DepartmentInfo pDept = new DepartmentInfo(pTop.DeptCode);
            Console.WriteLine("Department " + pDept.DeptCode + " " + pDept.DeptName);
            foreach (DepartmentInfo pSub in pDept.ChildDeptmentCol.Values)
            {
                Console.WriteLine("  child " + pSub.DeptCode + " " + pSub.DeptName + ", users: " + string.Join(", ", pSub.FunGetDepartmentUser()));
            }
            // LoginID is never set here, so it is read from pUser after SaveObj; the user is then
            // reloaded by it, so the printed fields are the stored ones.
            UserBaseInfo pLoaded = new UserBaseInfo(pUser.LoginID);
            Console.WriteLine("User " + pLoaded.LoginID + " " + pLoaded.LoginName + " (" + pLoaded.Name + "), password " + pLoaded.Password
                + ", department " + pLoaded.DeptCode + ", group " + pLoaded.UserGroupID);
            GroupPowerManager pPowers = new GroupPowerManager(pGroup.GroupID);
            // The group name is read through a fresh UserGroupBase loaded by ID, so it shows the
            // stored name rather than the one set on pGroup.
            Console.WriteLine("Group " + pGroup.GroupID + " " + new UserGroupBase(pGroup.GroupID).GroupName
                + ", menu powers: " + string.Join(", ", pPowers.ProMenuPowerCol.Keys));
        }
    }
}
