/*
 * Checks the encrypted local save file and the resolver that chooses between the local save and
 * the server's. xUnit builds a new instance for each test, so the constructor makes sure the
 * persistent data folder exists and clears the stored save before every test. Online starts the
 * local game server, resets the GameServer singleton, loads the start scene, writes a local save
 * at level 5 and logs in; the resolver tests then work against the account it returns. RunUntil,
 * Resolve, ServerLevel and AnotherDeviceSaves wait on callbacks by running frames.
 */
using System;
using System.IO;
using System.Reflection;
using EncryptStringSample;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : TestWorld
    {
        /// <summary>
        /// The local save's file; the tests read, overwrite and delete it directly.
        /// </summary>
        private static string SavePath => Application.persistentDataPath + "/data.json";

        private static LocalStorage Storage => GlobalStorageController.Instance.LocalStorage;

        public SaveTests()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            Storage.ClearSave();
        }

        [Fact]
        public void LocalSaveReadsBackEqualAndIsEncryptedOnDisk()
        {
            SaveUserData save = Storage.GetNewLocalSaves();
            save.progressData.Match3Level = 12;
            Storage.SaveUserProgress(save);

            // The field name must not appear in the file as plain text, and a new LocalStorage
            // reading the file must give back JSON equal to the saved object's.
            Assert.DoesNotContain("Match3Level", File.ReadAllText(SavePath));
            Assert.Equal(JsonUtility.ToJson(save), JsonUtility.ToJson(new LocalStorage().GetLocalSaves()));
        }

        [Fact]
        public void SaveUnderAnotherPasswordOrDamagedIsRefused()
        {
            // A save encrypted under another password must be refused: GetLocalSaves returns null.
            File.WriteAllText(SavePath, StringCipher.Encrypt(JsonUtility.ToJson(Storage.GetNewLocalSaves()), "ANOTHER_PASSWORD"));
            Assert.Null(new LocalStorage().GetLocalSaves());

            Storage.SaveUserProgress(Storage.GetNewLocalSaves());
            // The file holds base64 text. Flipping the 0x20 bit of the middle byte (byte 50 of
            // 100, say) damages the encrypted data, which must be refused as well.
            byte[] data = Convert.FromBase64String(File.ReadAllText(SavePath));
            data[data.Length / 2] ^= 0x20;
            File.WriteAllText(SavePath, Convert.ToBase64String(data));
            Assert.Null(new LocalStorage().GetLocalSaves());
        }

        // The start scene (as the start builds it) holds the resolver popup; the game logs in to the local server, which keeps the local save (level 5) as the server's.
        private static GameServerAccount Online()
        {
            LocalGameServer.Start(18080);
            // Clears GameServer's private static _instance by reflection, so the instance left by
            // an earlier test is dropped.
            typeof(GameServer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Scenes.Register();
            SceneManager.LoadScene("GameStart");
            PlayerLoop.RunFrame();
            // Written after the start scene is running, so the login's sync below finds level 5 as
            // the local save.
            SaveUserData local = Storage.GetNewLocalSaves();
            local.progressData.Match3Level = 5;
            Storage.SaveUserProgress(local);

            bool loggedIn = false;
            GameServer.Instance.TryLogin(() => loggedIn = true, null);
            // The login replaces the account with the one the server made.
            Func<GameServerAccount> account = () => GameServer.Instance.CurrentServerAcountData;
            // Waits for the login callback, a save date from the server and no save upload still
            // in flight, so the server holds the level 5 save before the test goes on.
            RunUntil(() => loggedIn && account().SaveDate != null && account().InProgressSaveRequestBody == null);
            return account();
        }

        private static void RunUntil(Func<bool> done)
        {
            // At most 500 frames. done is checked once more after the loop, so a condition that
            // never holds fails the test here.
            for (int i = 0; i < 500 && !done(); i++)
            {
                PlayerLoop.RunFrame();
            }
            Assert.True(done());
        }

        /// <summary>
        /// Runs the resolver and returns its answer. With answered false the resolver is expected
        /// to wait on the player, so the result is read after ten frames without waiting for it,
        /// and is null if nothing came.
        /// </summary>
        private static ResolveResult? Resolve(GameServerAccount account, bool answered = true)
        {
            ResolveResult? result = null;
            new SavesConflictResolver().ResolveSaveConflictOnStart(account, x => result = x);
            if (answered)
            {
                RunUntil(() => result != null);
            }
            PlayerLoop.RunFrames(10);
            return result;
        }

        /// <summary>
        /// Loads the server's save for the account, running frames until the callback arrives, and
        /// returns its level.
        /// </summary>
        private static int ServerLevel(GameServerAccount account)
        {
            SaveResponce server = null;
            GameServer.Instance.LoadSave(account, x => server = x);
            RunUntil(() => server != null);
            return server.data.state.progressData.Match3Level;
        }

        // Another device of the same account saves a newer game (at this level) on the server.
        private static void AnotherDeviceSaves(GameServerAccount account, int level)
        {
            var other = new SaveUserData();
            other.progressData.Match3Level = level;
            bool saved = false;
            // The request's previous field is the account's SaveDate read as a long, posted with
            // bearer auth as the same account.
            GameServer.Instance.API.Post(new GameServerPostRequest<SaveRequest, SaveResponce>
            {
                path = "state.save",
                postData = new SaveRequest { state = other, previous = long.Parse(account.SaveDate) },
                callback = x => saved = x.Status == GameServerResponseStatus.Ok
            }, account, GameServerAuthType.Bearer);
            RunUntil(() => saved);
        }

        [Fact]
        public void FreshInstallTakesTheServerSave()
        {
            GameServerAccount account = Online();
            // With the file deleted and the storage cleared there is no local save, as on a fresh
            // install, so the resolver must take the server's save; the level read back afterwards
            // is the server's 5.
            File.Delete(SavePath);
            Storage.ClearSave();

            Assert.Equal(ResolveResult.GetServerSaves, Resolve(account));
            Storage.ClearSave();
            Assert.Equal(5, Storage.GetLocalSaves().progressData.Match3Level);
        }

        [Fact]
        public void ProgressMadeSinceTheLastSyncIsKeptAndUploaded()
        {
            GameServerAccount account = Online();
            SaveUserData local = Storage.GetLocalSaves();
            // Level 9 is progress the server lacks; the resolver keeps it, and once the upload
            // finishes the server reports 9.
            local.progressData.Match3Level = 9;
            Storage.SaveUserProgress(local);
            Storage.ClearSave();

            Assert.Equal(ResolveResult.KeepLocalSaves, Resolve(account));
            RunUntil(() => account.InProgressSaveRequestBody == null);
            Assert.Equal(9, ServerLevel(account));
        }
    
        [Fact]
        public void AnotherDevicesNewerSaveIsTakenOnlyWhenThePlayerChoosesIt()
        {
            GameServerAccount account = Online();
            AnotherDeviceSaves(account, 20);

            // The server's save is newer (level 20), so the resolver gives no answer on its own;
            // its window shows 20 while the local save stays at 5.
            Assert.Null(Resolve(account, false));
            var window = UIMainController.Instance.GetWindow<UISavesResolver>("SavesResolverWindow");
            Assert.Equal("20", window.serverLevelText.text);
            Assert.Equal(5, Storage.GetLocalSaves().progressData.Match3Level);

            // Choosing the server's saves asks for confirmation, and only the confirming select
            // button replaces the local save with level 20.
            Program.Tap(window, "ServerSavesButton");
            window.askForSavesResolvePopup.selectButton.onClick.Invoke();
            Assert.Equal(20, Storage.GetLocalSaves().progressData.Match3Level);
        }

        [Fact]
        public void TakingTheServerSaveInTheVillageReloadsItWithTheBanksOffers()
        {
            StartGame();
            GameServerAccount account = GameServer.Instance.CurrentServerAcountData;
            RunUntil(() => account.SaveDate != null && account.InProgressSaveRequestBody == null);
            // Coins won since the last save stay while the popup shows the saved count.
            GameController.Instance.AddCoins(50, false, true);
            int coins = GameController.Instance.GetCoins();
            AnotherDeviceSaves(account, 7);
            ResolveResult? result = null;
            new SavesConflictResolver().ResolveSaveConflictOnStart(account, x => result = x);
            var window = UIMainController.Instance.GetWindow<UISavesResolver>("SavesResolverWindow");
            RunUntil(() => window.IsWindowCompletelyOpen());
            // The window shows the count before the 50 were added, while the game's count still
            // includes them.
            Assert.Equal((coins - 50).ToString(), window.currentCoinsText.text);
            Assert.Equal(coins, GameController.Instance.GetCoins());
            // The offers' reply read after the reload logs what it throws as an error (OnGotSpecialOffers), a frame's
            // Update as an exception (the event's lives).
            var errors = new System.Collections.Generic.List<string>();
            // Keeps only errors and exceptions logged from here until the handler is removed after
            // the reload's frames.
            Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
            Application.logMessageReceived += log;

            Program.Tap(window, "ServerSavesButton");
            window.askForSavesResolvePopup.selectButton.onClick.Invoke();
            RunUntil(() => result == ResolveResult.GetServerSaves);
            PlayerLoop.RunFrames(60);
            Application.logMessageReceived -= log;

            Assert.Equal(7, Assets.Scripts.Core.StorageController.Instance.Progress.Match3Level);
            // None of them may be a null reference message.
            Assert.DoesNotContain(errors, x => x.Contains("Object reference"));

            // After the reload the bank must still list the bank_pack offer.
            Program.Tap(UIMainController.Instance.GetWindow("GameUI"), "topElementsAnimation/TargetElement/CoinsButton");
            var bank = UIMainController.Instance.GetWindow<UIPackBankPopup>("BankPopup");
            RunUntil(() => bank.IsWindowCompletelyOpen());
            Assert.Contains(bank.GetComponentsInChildren<UISpecialPack>(), x => ((SpecialOffer)x._specialOffer).Id == "bank_pack");
        }
    }
}
