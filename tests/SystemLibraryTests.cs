/*
 * Checks a shared system library piece by piece: a high-resolution timer, two singleton base
 * classes, a product code lookup, the registry-backed trial status, the logger and queued
 * feedback. The registration and logging tests act on real shared state, the current user's
 * registry and the one log file. Random GUIDs in their product keys and messages keep each run's
 * entries apart from earlier ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using SystemLibrary;
using Xunit;

namespace Tests
{
    public class SystemLibraryTests
    {
        /// <summary>
        /// The trial start date is stored as a value under this key in the current user's hive.
        /// </summary>
        private const string RegisterPath = @"Software\Microsoft\Windows\CurrentVersion\Syncmgr\Handlers";

        [Fact]
        public void TimerElapsedMeasuresTheTimeSinceTheLastRead()
        {
            HighPerformanceTimer timer = new HighPerformanceTimer();
            Thread.Sleep(200);
            // The first read covers the 200 ms sleep since construction; the second covers only
            // the time since that read, so it is near zero.
            Assert.InRange(timer.Elapsed, 0.19, 0.6);
            Assert.InRange(timer.Elapsed, 0.0, 0.05);
            Assert.True(timer.Frequency > 0);
            Assert.True(timer.Now > 0);
        }

        /// <summary>
        /// Passing itself as the type argument makes Instance typed as Counter.
        /// </summary>
        public class Counter : SingletonNotFullLazy<Counter>
        {
        }

        [Fact]
        public void SingletonsHoldOneInstancePerType()
        {
            Assert.Same(Counter.Instance, Counter.Instance);
            Assert.Same(SingletonFullLazy<List<int>>.Instance, SingletonFullLazy<List<int>>.Instance);
            // Each closed generic type keeps its own instance, so List<int> and List<string>
            // differ.
            Assert.NotSame(SingletonFullLazy<List<int>>.Instance, SingletonFullLazy<List<string>>.Instance);
        }

        [Fact]
        public void ProductRegisterCodesKnowOnlyTheProductsCodes()
        {
            ProductRegisterCodes codes = new ADLockOut.ADLockOutRegCodes();
            Assert.True(codes.IsGuidExists("L5+0UR1R0+7hyDkBRLagUK7PASMBbpvQiXADXXbpexH3WnoU8oNaXEV6bAH1mzKq"));
            Assert.False(codes.IsGuidExists("made-up-code"));
        }

        [Fact]
        public void TheFirstStatusCheckStartsATrialThatBlocksAfterFifteenDays()
        {
            string productGuid = "{" + Guid.NewGuid() + "}";
            RegistrationManager manager = new RegistrationManager(productGuid, "https://purchase.example/");
            // The first status check on an unseen product records today as the trial start.
            Assert.Equal(REGISTRATION_STATUS.RGS_REQUIRE_REGISTRATION, manager.GetRegistrationStatus());

            // The manager's private encryption is read by reflection so the test can build the
            // value name and dates in the same encrypted form.
            TextEncryption encryption = (TextEncryption)typeof(RegistrationManager).GetField("m_textEncryption", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            string startDate = encryption.Encrypt(productGuid + "startdate");
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegisterPath, true))
            {
                Assert.InRange(encryption.DecryptIntoDate((string)key.GetValue(startDate)), DateTime.Now.AddMinutes(-1), DateTime.Now);

                // Backdating the start 14 days stays within the trial; 16 days passes the limit
                // and blocks.
                key.SetValue(startDate, encryption.EncryptDate(DateTime.Now.AddDays(-14)));
                Assert.Equal(REGISTRATION_STATUS.RGS_REQUIRE_REGISTRATION, manager.GetRegistrationStatus());
                key.SetValue(startDate, encryption.EncryptDate(DateTime.Now.AddDays(-16)));
                Assert.Equal(REGISTRATION_STATUS.RGS_BLOCKED, manager.GetRegistrationStatus());
            }
        }

        [Fact]
        public void LoggerAppendsALineWithLevelNameMessageAndException()
        {
            string message = "Disk is full " + Guid.NewGuid() + ". ";
            new Logger("LoggerTest").WriteToLog(LogLevel.LOGLEVEL_ERROR, message, new IOException("No space left."));
            Assert.Contains(" LOGLEVEL_ERROR [LoggerTest] " + message + "No space left.", File.ReadAllText(Logger.LogFilePath));
        }

        [Fact]
        public void QueuedFeedbackIsWrittenToTheLogOnTheNextTick()
        {
            string feedback = "Queued " + Guid.NewGuid();
            Ui.Run(() =>
            {
                Assert.Contains("Machine: " + Environment.MachineName, InformationCenter.Instance.GetSystemInfo().ToString());
                ThreadPool.QueueUserWorkItem(delegate { InformationCenter.Instance.AddFeedback(feedback); });
                // Messages are pumped on the UI thread until the feedback line shows up in the
                // log.
                Ui.PumpUntil(() => Ui.LogHolds("[Feedback] Feedback: " + feedback));
            });
        }
    }
}
