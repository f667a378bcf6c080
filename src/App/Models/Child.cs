using System.Collections.Generic;

namespace Plugin.App.Models
{
    /// <summary>
    /// The pupil as the school server returns it.
    /// </summary>
    public class Child
    {
        public string Name { get; set; }

        public decimal Balance { get; set; }

        public bool IsCardBlocked { get; set; }

        public List<Photo> Photos { get; set; }
    }
}
