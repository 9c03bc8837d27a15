/*
 * Exercises ADManager's static account operations, its bind check and its search against the
 * sample directory, reading each outcome back through SampleDirectory rather than through
 * ADManager itself. The constructor restores a fresh copy of the directory, so no change made by
 * one test can reach another.
 */
using System;
using System.Reflection;
using ADLibrary;
using Xunit;

namespace Tests
{
    public class ADManagerTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so this copy is made once per
        /// test.
        /// </summary>
        public ADManagerTests()
        {
            SampleDirectory.UseFreshCopy();
        }

        [Fact]
        public void IsValidOnlyForTheDomainsUsersAndTheirPasswords()
        {
            Assert.True(SampleDirectory.Admin().IsValid());
            Assert.True(new ADManager().IsValid());
            Assert.True(new ADManager("localhost", "example.com", @"EXAMPLE\jsmith", "Passw0rd!").IsValid());
            Assert.True(new ADManager("localhost", "example.com", "jsmith@example.com", "Passw0rd!").IsValid());
            // A wrong password, an unknown account and a domain other than the directory's all
            // fail, the last even with the administrator's real password.
            Assert.False(new ADManager("localhost", "example.com", "Administrator", "wrong").IsValid());
            Assert.False(new ADManager("localhost", "example.com", "nobody", "Passw0rd!").IsValid());
            Assert.False(new ADManager("localhost", "example.org", "Administrator", SampleDirectory.AdminPassword).IsValid());
        }

        [Fact]
        public void EachChangeIsWhatAFreshSearchReads()
        {
            ADManager.EnableUserAccount(SampleDirectory.User("kpatel"));
            ADManager.DisableUserAccount(SampleDirectory.User("jsmith"));
            ADManager.UnlockUserAccount(SampleDirectory.User("alee"));
            ADManager.UnexpireUserAccount(SampleDirectory.User("rgarcia"));
            ADManager.SetUserMustChange(SampleDirectory.User("mjones"));
            ADManager.ResetUserPassword(SampleDirectory.User("lchen"), "Fresh#Pass1");

            // 512 is the normal-account flag alone, so enabling clears the disabled bit; the next
            // line shows that enabling does not clear a lockout.
            Assert.Equal("512", SampleDirectory.Read("kpatel", "userAccountControl"));
            Assert.True(ADManager.IsAccountLocked(SampleDirectory.User("kpatel")));
            // 514 is 512 plus the disabled bit 2.
            Assert.Equal("514", SampleDirectory.Read("jsmith", "userAccountControl"));
            Assert.False(ADManager.IsAccountLocked(SampleDirectory.User("alee")));
            Assert.Equal("", ADManager.GetAccountLockoutTime(SampleDirectory.User("alee")));
            // Unexpiring writes Int64.MaxValue, which AD reads as never expiring, and stamps
            // pwdLastSet with the current file time, so the computed control falls to 0.
            Assert.Equal(Int64.MaxValue.ToString(), SampleDirectory.Read("rgarcia", "accountExpires"));
            Assert.InRange(DateTime.FromFileTime(Convert.ToInt64(SampleDirectory.Read("rgarcia", "pwdLastSet"))), DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal("0", SampleDirectory.Read("rgarcia", "msds-user-account-control-computed"));
            // Must-change sets pwdLastSet to 0, which the stub's computed control reports as
            // 0x00800000, password expired.
            Assert.Equal(0x00800000.ToString(), SampleDirectory.Read("mjones", "msds-user-account-control-computed"));
            Assert.True(new ADManager("localhost", "example.com", "lchen", "Fresh#Pass1").IsValid());
            Assert.False(new ADManager("localhost", "example.com", "lchen", "Passw0rd!").IsValid());
        }

        [Fact]
        public void ATooShortPasswordIsRefusedAndTheOldOneStays()
        {
            // The refusal arrives wrapped in TargetInvocationException, the type reflection wraps
            // an invoked method's exception in; the next line shows the old password still binds.
            Assert.Throws<TargetInvocationException>(() => ADManager.ResetUserPassword(SampleDirectory.User("lchen"), "short"));
            Assert.True(new ADManager("localhost", "example.com", "lchen", "Passw0rd!").IsValid());
        }

        [Fact]
        public void LockoutTimeReadsAsLocalTimeWhileLocked()
        {
            // The stored lockout time is expected as local time formatted by ToString; an account
            // that is not locked gives an empty string.
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0, DateTimeKind.Utc).ToLocalTime().ToString(), ADManager.GetAccountLockoutTime(SampleDirectory.User("alee")));
            Assert.Equal("", ADManager.GetAccountLockoutTime(SampleDirectory.User("jsmith")));
        }

        [Fact]
        public void SearchesJoinTheUserFilterAndFailWithoutAResult()
        {
            // An empty filter lists 15 users; joining "(objectClass=group)" with "|" widens the
            // result by two objects.
            Assert.Equal(15, SampleDirectory.Admin().GetADObjects(ADObjectsType.AD_Users, "", "").searchResult.Count);
            Assert.Equal(17, SampleDirectory.Admin().GetADObjects(ADObjectsType.AD_Users, "(objectClass=group)", "|").searchResult.Count);
            // A malformed filter and a failed bind both leave searchResult null rather than
            // throwing.
            Assert.Null(SampleDirectory.Admin().GetADObjects(ADObjectsType.AD_Users, "((sn=Smith))", "").searchResult);
            Assert.Null(new ADManager("localhost", "example.com", "Administrator", "wrong").GetADObjects(ADObjectsType.AD_Users, "", "").searchResult);
        }
    }
}
