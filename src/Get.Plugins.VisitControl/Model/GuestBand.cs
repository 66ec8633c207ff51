/*
 * Stored record of one guest, their name and phone, together with the wristband numbers given to
 * them.
 */
using System.Collections.Generic;

namespace Get.Plugins.VisitControl.Model;

public class GuestBand
{
    public GuestBand() { }

    public GuestBand(string guestName, string guestPhone, IList<string> bands)
    {
        GuestName = guestName;
        Bands = bands;
        GuestPhone = guestPhone;
    }

    public string GuestName { get; set; }
    public string GuestPhone { get; set; }
    public IList<string> Bands { get; set; }
    /// <summary>
    /// Identity is the phone alone: two records with the same phone are equal whatever their names
    /// or bands.
    /// </summary>
    public override int GetHashCode() => GuestPhone?.GetHashCode() ?? 0;

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (!(obj is GuestBand guestBand))
            return false;

        return GuestPhone.Equals(guestBand.GuestPhone);
    }
}
