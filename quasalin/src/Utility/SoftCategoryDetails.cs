/*
 * Carries one category record as public fields, with no methods or checks, so callers read and
 * assign every field directly.
 */
namespace quasalin.Utility
{
    public class SoftCategoryDetails
    {
        public int CategoryID;
        //分类ID
        public string CategoryName;
        //分类名称
        public int ParentID;
        //父ID
        public string ParentPath  ;
        //父路径
        public string ChildIDs;
        //子路径
        public int  Depth  ;
        //深度
        public int  RootID  ;
        //根ID
        public int  Sort   ;
        //排序
        public int  Child    ;
        //子
        public string Readme   ;
        //介绍
        public bool IsActive ;
        //是否活动
        public int SoftwareNum;

   
    }
}
