/*
 * Data holder for an invitation from a buddy; the constructor copies all four arguments unchanged,
 * without checks.
 */
using System;
using UnityEngine;

public class BuddyInvitation
{
    public string buddyName;
    public int buddyIcon;
    /// <summary>
    /// Kept exactly as passed in, with no time zone conversion.
    /// </summary>
    public DateTime invitationDate;
    public string buddyUserId;

    public BuddyInvitation(string buddyName, int buddyIcon, DateTime invitationDate, string buddyUserId)
    {
        this.buddyName = buddyName;
        this.buddyIcon = buddyIcon;
        this.invitationDate = invitationDate;
        this.buddyUserId = buddyUserId;
    }
}
