/*
 * Checks NotificationsMessageHandler.DeleteExpiredMessages on two notification messages built on
 * the same payload. One has an expiry a day ahead; the other starts with no expiry and is then set
 * one second into the past. A saved notification id marks the scheduled notifications, and its
 * PlayerPrefs key must survive the first pass and be gone after the second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Own classes of the game that were missing: the message expiry rule.
public class GameClassesTests
{
    [Fact]
    public void OnlyAnExpiredNotificationMessageIsDeletedAndItCancelsTheScheduledNotifications()
    {
        GameRun.Fresh();
        const string idsKey = "androidNotificaionsIdsKey";
        NotificationsMessageHandler handler = new GameObject("handler").AddComponent<NotificationsMessageHandler>();
        Hashtable payload = new Hashtable { { "local_notifications", new ArrayList() } };
        PBNotificationForUserMessage lasting = new PBNotificationForUserMessage("sc-notification-message", payload);
        PBNotificationForUserMessage expiring = new PBNotificationForUserMessage("sc-notification-message", payload);
        lasting.Expiry = DateTime.UtcNow.AddDays(1);
        handler.AddMessages(new List<PBBaseMessage> { lasting, expiring });
        // The id 7 is only a marker: the asserts check whether the key exists, not what it holds.
        IntegerArraySaver.AddIntToPlayerPrefsKey(idsKey, 7);

        handler.DeleteExpiredMessages();
        Assert.False(expiring.ShouldBeDeleted, "no expiry means never expires");
        Assert.True(PlayerPrefs.HasKey(idsKey));

        expiring.Expiry = DateTime.UtcNow.AddSeconds(-1);
        handler.DeleteExpiredMessages();
        Assert.True(expiring.ShouldBeDeleted);
        Assert.False(lasting.ShouldBeDeleted);
        Assert.False(PlayerPrefs.HasKey(idsKey));
    }
}
