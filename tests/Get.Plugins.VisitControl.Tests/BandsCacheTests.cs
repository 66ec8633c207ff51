/*
 * Checks the LiteDB-backed guest band cache through the real collection class, each test on a
 * fresh database in its own temporary folder. Guests are added, read back whole, replaced by
 * AddOrUpdate and cleared by RemoveAll. The update test passes only if GuestBand equality treats
 * two guests with the same name and phone but other bands as equal.
 */
using Get.Common.Cache;
using Get.Plugins.VisitControl.Model;
using System;
using System.IO;
using Xunit;

namespace Get.Plugins.VisitControl.Tests;

public class BandsCacheTests
{
    private readonly LiteDatabaseCollection<GuestBand> _bandsCache;

    // Opened as BandHandler opens it: BandDB.db in a data storage folder, collection "BandsCache".
    public BandsCacheTests()
    {
        // xUnit builds one instance per test, so each test gets a new folder and never sees
        // another's guests.
        var dataStorage = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        _bandsCache = new DataBase(Path.Combine(dataStorage.FullName, "BandDB.db")).CreateNewCollection<GuestBand>("BandsCache");
    }

    [Fact]
    public void AddedGuestIsReadBackWithAllBands()
    {
        _bandsCache.Add(new GuestBand("Иванов Иван", "89001234567", new[] { "101", "102" }));

        var guest = Assert.Single(_bandsCache.GetAllEntities());
        Assert.Equal("Иванов Иван", guest.GuestName);
        Assert.Equal("89001234567", guest.GuestPhone);
        Assert.Equal(new[] { "101", "102" }, guest.Bands);
        Assert.True(guest.Bands.Remove("101")); // the band change edits the list that was read back
    }

    [Fact]
    public void AddOrUpdateReplacesTheGuestWithTheSamePhoneAndAddsANewOne()
    {
        _bandsCache.Add(new GuestBand("Иванов Иван", "89001234567", new[] { "101", "102" }));

        _bandsCache.AddOrUpdate(new GuestBand("Иванов Иван", "89001234567", new[] { "102", "103" }));
        var guest = Assert.Single(_bandsCache.GetAllEntities());
        Assert.Equal(new[] { "102", "103" }, guest.Bands);

        _bandsCache.AddOrUpdate(new GuestBand("Петров Пётр", "89007654321", new[] { "201" }));
        // The replaced guest keeps its stored _id, so it still reads back ahead of the guest added
        // after it.
        Assert.Equal(new[] { "89001234567", "89007654321" }, _bandsCache.GetAllEntities().ConvertAll(g => g.GuestPhone));
    }

    [Fact]
    public void RemoveAllLeavesNoGuests()
    {
        _bandsCache.Add(new GuestBand("Иванов Иван", "89001234567", new[] { "101" }));
        _bandsCache.Add(new GuestBand("Петров Пётр", "89007654321", new[] { "201" }));

        _bandsCache.RemoveAll();

        Assert.Empty(_bandsCache.GetAllEntities());
    }
}
