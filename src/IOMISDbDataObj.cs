/*
 * Declares the delete-and-save pair that database-backed objects implement.
 */
namespace IXVOTEC.OIMS.MetadataLib
{
    /// <summary>
    /// 数据库数据对象接口
    /// </summary>
    public interface IOMISDbDataObj
    {
        void DeleteObj();
        void SaveObj();
    }
}
