/*
 * Wraps a Profile, starting with an empty one until replaced.
 */
using PAClientShared;

namespace ClientWPF.Models
{
    public class ProfileModel : BaseModel
    {
        public Profile Profile { get; set; } = new Profile();
    }
}
