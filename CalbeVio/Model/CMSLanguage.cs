/*
 * A content-managed language entry with no fields beyond the shared base ones.
 */
namespace CalbeVio.Model
{
    public class CMS_Language : CMS_BaseModel
    {
    }
}
