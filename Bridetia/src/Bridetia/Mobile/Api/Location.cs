/*
 * Address and coordinates of the place an event is held, with an active flag and create and update
 * times. DisplayEvent joins the non-empty name, address, city, state and country into one line.
 */
using System;

namespace Bridetia.Mobile.Api
{
    public class Location
    {
        public int ParentId { get; set; }

        public int LocationId { get; set; }

        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Postal { get; set; }
        public string Country { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsActive { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateUpdated { get; set; }
    }
}
