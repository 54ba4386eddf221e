/*
 * Pairs a display name with a location, and GetOccupants returns a list of such pairs.
 */
using System.Collections.Generic;

namespace quabeRa
{
    public class Occupant
    {
        public string DisplayName { get; set; }
        public string Location { get; set; }

        /// <summary>
        /// Builds a new list on every call, holding six fixed entries in a set order. It reads none
        /// of this instance's own properties, so any Occupant, even an empty one, returns the same
        /// contents. Each caller gets its own list, so changes to it do not affect later calls.
        /// </summary>
        public List<Occupant> GetOccupants()
        {
            List<Occupant> occupantList = new List<Occupant>();
            occupantList.Add(new Occupant
            {
                DisplayName="Alex",
                Location = "HR HR  HR "
            });

            occupantList.Add(new Occupant
            {
                DisplayName = "Blake",
                Location = "Noida"
            });
            occupantList.Add(new Occupant
            {
                DisplayName = "Casey",
                Location = "LKO"
            });

            occupantList.Add(new Occupant
            {
                DisplayName = "Drew",
                Location = "Moti"
            });
            occupantList.Add(new Occupant
            {
                DisplayName = "Emery",
                Location = "Laxmi"
            });
            occupantList.Add(new Occupant
            {
                DisplayName = "Finley",
                Location = "Banaras"
            });

            return occupantList;
        }
    }
}
