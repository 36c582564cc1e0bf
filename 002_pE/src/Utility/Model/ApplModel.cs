/*
 * Declares an empty model class with only a parameterless constructor.
 */
namespace pE.Utility.Model
{
    public class ApplModel
    {
        public ApplModel()
        {
        }
    }
}
