/*
 * Switches the form between a running state and an idle state by toggling which controls are
 * enabled or visible, flipping the shared Session flags and starting or stopping the autosave
 * timers. SetRunning and SetDisable mirror each other: SetRunning locks the run's inputs and turns
 * BtnProses into a stop button, while SetDisable unlocks them, restores the start label and saves
 * the session. SetContinue resumes a run through SetRunning and then GetDetail, but only when the
 * session's last process matches an expected value. SetFilterUrl hands a configured list of URL
 * patterns to the embedded browser. A long block of parameterless static methods each returns a
 * fixed string literal.
 */
using Obsalin.Shared;
using System;
using Sunny.UI;
using Microsoft.Web.WebView2.Core;

namespace Obsalin
{
    using static Module1;

    public partial class FrmBayutSa : FrmWithCallBack
    {
        /// <summary>
        /// Hides BtnContinue every time it runs. It then resumes only when Session.LastProcess
        /// equals the string SERT returns for these two arguments. On any other value the form
        /// keeps its current state, with the continue button gone.
        /// </summary>
        public void SetContinue()
        {
            BtnContinue.Visible = false;
            if (Session.LastProcess == SERT("BTK@Ral^-3AE7B4uFVC8;E0~", 1249878528))
            {
                // SetRunning goes first so the inputs are already locked and Session.IsProcessing
                // is already true when GetDetail begins its work.
                SetRunning();
                GetDetail();
            }
        }

        /// <summary>
        /// The state of the form while a run goes on.
        /// </summary>
        private void SetRunning()
        {
            // Locks the inputs that would change an ongoing run. SetDisable re-enables these and
            // also enables BtnAddList and BtnRefreshList, which are not changed here.
            Category.Enabled = false;
            LimitResults.Enabled = false;
            SaveToList.Enabled = false;
            BtnOtherOptions.Enabled = false;
            BtnActions.Enabled = false;
            Progres.Visible = true;
            BtnExportToExcel.Visible = false;
            // Both flags are shared through Session. IsStopScroll is set to true here, and
            // SetDisable also sets it to true, so entering or leaving a run leaves it the same.
            Session.IsProcessing = true;
            Session.IsStopScroll = true;
            // BtnProses serves as both start and stop, and only its label tells which. It stays
            // enabled during a run so the user can press it to stop. SetDisable switches the label
            // back to BaseConfig<CT>.Current.Start.
            BtnProses.Text = BaseConfig<CT>.Current.Stop;
            BtnProses.Enabled = true;
            // Both save timers run only between SetRunning and SetDisable, because SetDisable
            // turns them off again.
            timerSaveSetting.Enabled = true;
            timerSaveToDb.Enabled = true;
        }

        /// <summary>
        /// Public so code outside this form can end the waiting indicator. It stops TimerWaiting
        /// and hides the Waiting control, and it leaves all run state unchanged.
        /// </summary>
        public void StopWaiting()
        {
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        private void SetFilterUrl()
        {
            // A null or empty FilterUrls skips the whole step, so the browser receives no filter
            // at all.
            if (!string.IsNullOrEmpty(Session.Cfg.FilterUrls))
            {
                // StringSplitOptions.None keeps empty entries. For example, two separators in a
                // row between "a" and "b" yield three entries, one of them empty. The separator is
                // whatever SERT returns for these arguments.
                var filterUrls = Session.Cfg.FilterUrls
                    ?.Split(SERT("訁", 1153403517), 
                        StringSplitOptions.None);
                // CoreWebView2WebResourceContext.All covers every resource type WebView2 can
                // request, so the list applies to all resources and not to documents alone.
                Browser.InitFilterUrl(filterUrls, CoreWebView2WebResourceContext.All);
            }
        }


        /// <summary>
        /// Returns the form to idle after a run. It clears IsProcessing, unlocks the inputs and
        /// restores the start label on BtnProses.
        /// </summary>
        private void SetDisable()
        {
            Session.IsStopScroll = true;
            Session.IsProcessing = false;
            Category.Enabled = true;
            LimitResults.Enabled = true;
            SaveToList.Enabled = true;
            BtnAddList.Enabled = true;
            BtnRefreshList.Enabled = true;
            BtnOtherOptions.Enabled = true;
            BtnActions.Enabled = true;
            BtnProses.Text = BaseConfig<CT>.Current.Start;
            BtnProses.Enabled = true;
            Progres.Visible = false;
            // The export button appears only when results exist. For example, a run that ends with
            // Result.Datas.Count equal to 0 leaves it hidden, while 1 or more shows it.
            BtnExportToExcel.Visible = Result.Datas.Count > 0;
            // Turning off both timers here ends the periodic saves begun in SetRunning. The
            // SaveSession call below then does one final save.
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;
            // Stamped in UTC before SaveSession(false), so the session that gets saved already
            // carries the time of this stop.
            Session.LastUpdate = DateTime.UtcNow;
            SaveSession(false);
        }

        /// <summary>
        /// Advances the bar by exactly one on each call, starting from its current Value. The total
        /// shown therefore equals the number of calls made since Value was last set elsewhere.
        /// </summary>
        private void UpdateProgresBar()
        {
            Progres.Value += 1;
        }

        /// <summary>
        /// Each of these public static methods takes no arguments, touches no form or Session
        /// state, and returns a fixed 32-character string of lowercase hex digits.
        /// </summary>
        public static string a4768df6eeb13e17b9a24dbd9bb44a24() => "a7f8828f20852c65a96906aab2b8ef9e";
        public static string a482aaaa06bbce12baf1b2bf7faedcab() => "a5b6a151df690390d817b291aaa8a8ae";
        public static string a1c25728f97910cd02b34433a2a2f5ae() => "d788223e1cea83e1802beb2d10ccc022";
        public static string e0323a9039add2978bf5b49550572c7c() => "a567953871b1bf589b797d9b178d5a94";
        public static string a6c0b3f8652dfe4664b275c4e316c1eb() => "ffb4513f2a3a46ad17d19ff6b56f9a2d";
        public static string aab687c6a138a2a6674d5327e3d4177e() => "a950d2cb59702af6943ea9de4d25afb9";
        public static string a1b7eb30013b04776f5b06bc59a09391() => "d38212a0c0e98f678feaaa5a8b9167f5";
        public static string a7884a7c07ba8bbb5343281aefa35921() => "c34944a296bfb04b60666c31429815c7";
        public static string ab4d124d46ae6452a19298201a681a13() => "a57b527bcfbad2e80f58d20683a31435";
        public static string a7a6aaec8af28e5afaf6e5f4fd87469b() => "aa14942fa61ce2528dd4d5e51373dab3";
        public static string ea5e52ba8216ee2b270813bdb2569cf7() => "d665c3ec51b972fcb0a433e990c3ce89";
        public static string aeaef151aa152df573ed8771d1a23fba() => "a19b3b911bf11eaa2549ac5e9f0cd0b2";
        public static string d69733e116f53f0ccf390f5cf9d9a4d1() => "ab1af86914a8bee7a8a8e3bdbd62f476";
        public static string ae968c9a3cc7bfa631efdf41fad99431() => "a715fd7d15c6fb1d48aacd1c834176bf";
        public static string a436c815758ca3f3eb3b7be726695e8a() => "a277e2a744a059985dc9bcf0a4ac1a8f";
        public static string a6f6a4892a9115c5cef3f45a36aad3ec() => "ae8d34b3002ed820a72ad42a5e50daa2";
        public static string a239a3ff39dccb2ae14ad574a3fd1deb() => "a4d035a45b3d8218266ac4d3f6daa104";
        public static string a8ada8f6491a37714da9263a79bebfba() => "a6fdd747360aeb95a905483915aa101b";
        public static string e12167aa0a7698e6ebc92b4ce3909b53() => "ed73f6b46391b95e1d03c6818a73b8b9";
        public static string feb78cc258bdc76867354f01c22dbe43() => "acbf7941fef6cea531b5aab26e89daa8";
        public static string e76cf8a691823107e27238a4976cd98e() => "a249ab5a832d3ad2caa0ac36b9ffaa2d";
        public static string bd63cda5e59ddb168ec03847f26b831b() => "a3f56f37a245ccafacaa5a14074777f6";
        public static string a0c4c6104aa83ee7383776e7aa43934a() => "aab7806fac7c2de105704d4ff29dd581";
        public static string dc5f499e83aef4f6811faa4081631740() => "a3a5ed1bd9c52c31610be7c0080981c3";
        public static string a33b6d37ffaaad0ea4a5def0e13b2eb7() => "a084c04f7a380a68b653e5fc8ad35af0";
        public static string ad29ac45a15c40aefa2d8b570fc59718() => "a5d47a774c96c21a55c41e2a591bfcd2";
        public static string a8fcd73eae8faa8b0bf5f4cf5dad766e() => "ce1e61624f032f37a338b7eccc05a90c";
        public static string aec1c59ab5337e876a71ec9125484faf() => "a0a71d08f9ba1d55b8d217a65cf28a5e";
        public static string ac7e13faa0aaa154b9c8a0aeaaa0e18f() => "ab98e2dffc6cb06a89dcb0d5c60a0206";
        public static string b8b5089c70ae62534970e2d8aa67e96d() => "fbaf4d5a9ac7d8f2346f9866b66e7f0c";
        public static string af5a73ca4b8fcdea3f8af3e1324933e5() => "a4a02bfa8393d4435bd1bee009e5fa4c";
        public static string adafcc1abd550c5f25dbfaa57d59cb67() => "aacbc25ae66302866cf6191a54c0c8e3";
        public static string ab336e5aa26d052df5a15ccc15fba2be() => "af30eefe5c51e1ae0939dab2051dba5f";
        public static string a132c5cf175a7333483a34f2cd28110b() => "aba5a83f4a4c5aeb3a4f321d631ba0bc";
        public static string aba47cfae49ae96e3fa0aa56cb42ba3a() => "af53e6f3faacb041a4e0737e58c453a1";
        public static string f01a37d157918910f2035b2af81ea4e1() => "a9ff3bb5540254b8ab088afba4caa2a1";
        public static string e9d58e9a9c82a912a63c4ac96b8bc8d3() => "a4e1e1cbe1ca8e88ef3a838a3e7b57da";
        public static string ad0fe97bc66105c6ab33f8a01899faf6() => "f5ff4a1335009ddc7c443d27ab37ad22";
        public static string a8dcda71a6dac723e1320fe0af3cfc09() => "bafd7322c6e97d25b6299b5d6fe8920b";
        public static string aa4621f737e7b573b9300d52edb4a379() => "da0e1c5d348be593152ee1f67df6f3b3";
        public static string a59060a8d04ba0563447f41dccb3c4cf() => "a9db3f094ffb8e317aad704f201a1f40";
        public static string b66bb97b7856fa71eb12fcf8cb351e0c() => "dac1d9ce24489753b6daa268b5f40377";
        public static string ada3fdafafc0e228819dbb2aad8ba5fb() => "d3cb757121f725fe825a1176031a1c14";
        public static string f341c2cd8bebc8a5b414a5121df2997f() => "da16f2cb03094a7bacfd9c425df967dc";
        public static string a88d9e1171bae4aeae9adc4e26ca15ae() => "aae3a7c33bd344440a57e85303d49d82";
        public static string a5c89bdbbeeae48a6daccceada5257fd() => "de06a156d85e5404406f3c9e7cac0919";
        public static string a789ea6a643daf6b1d63883aa383387b() => "af029fbf2a061172ea402dfdfccca7ca";
        public static string aa8565467469af42c7b06f62a857005a() => "adaafb1254aea2f72e7aa89a94a5ba4f";
        /// <summary>
        /// Like its neighbours, returns the same literal on every call, so repeated calls always
        /// give equal strings.
        /// </summary>
        public static string a428554abf2a9ee0c460ca305a85246e() => "a41cd05bd99d3509c45bb3070997da0b";
        public static string a62a5216aaf3c8f8ea6e1d32da12737d() => "a5ec916d56b8a1ae569dbfae4e4b51d4";
        public static string a5261a8036c1be59176d869aa5a88999() => "a1537117c630574042a55dc75fd1c147";
        public static string c9317245afa86c4304c53887545eb21b() => "f07ec1b01555ed1939e25db154cc4450";
        public static string a7b748850f3b84d2ee80b7d251309799() => "c36c611001d2da9d96f3d73ffdbb2b6d";
        public static string a67f17b52427656b0c8aa7a0c8dfcc54() => "f737bfcca020b7153033605c7afe2165";
        public static string aa9a25a3e235e1789eaa3e35aac8d9e4() => "b787d22d9cb06342658bf546039117bc";
        public static string c4a6c07a8a2d7c804a5776d9d039428a() => "e78cf885951f47a47bf1efcd5c9cc1c1";
        public static string aca9b3ae40f95506958fb8d58241a204() => "a817848ef191468810fc4b1cfc855ba1";
        public static string b20b42abce21dcd370986f1b3c2dfa5b() => "ae33631037901075ca5616c9b60441e4";
        public static string aebc5c1a100a52f16a14aa507baef306() => "dceabeb0e13705cf490c33d333596585";
        public static string ef1cb6e72d149b184cc241037203f60b() => "dcfed125d6507dc8c473c49fd8ad891d";
        public static string eb69a55ffcdd31a7a53438f5fc6d665f() => "f6122c971aeb03476bf01623b09ddfd4";
        public static string a69ef72642be0fadd711d6a468d68ee1() => "ae8558477fc4cb29e2a33a4525f5c36a";
        public static string a90a107aa493e3d5725a6e991cd43543() => "c9ea801a3956bc64d4f1d186bfe6a14a";
        public static string a0390e7aaac138ff69bd26a338e042a4() => "a34d41112f2943c357f660165b6eb6de";
        public static string afaeed8f5763e849ad71fcc4dddaa33d() => "c56e52594d4ebe7f6cb2b96c4637b486";
        public static string e6fc8ce107f2bdf0955f021a391514ce() => "f17667da427d8504fab110b4ec742993";
        public static string a89ed0bb4d45d00d788a06510cae4fd1() => "a5210da832f9626829a57a65e9e7cad0";
        public static string aa72af4fe0fa20af0333c7eda89aca0f() => "aa19561cf8dcc36cdbaef1e31544dbaa";
        public static string ab06e462485154ce0c58d25b0ef841dc() => "aebada6a2af2bcba53ded1d7ba1af081";
        public static string a946a1aac53ad6b1c346b6516361b0c7() => "e182ebbc166d73366e7986813a7fc5f1";
        public static string bc54f4d60f1cec0f9a6cb70e13f2127a() => "a52f80b2096af3ceb2dae9cfe6d0c8c8";
        public static string a9a4aeeea1608e6c4e85903b70051b60() => "a2f8ac57287099b40e5b574c30b82fed";
        public static string acfe429fe8abbcdc2924aaa2ad08ae7a() => "a226f86eb6b4ec0c78e8b86aaa232c62";
        public static string acc09c1eee8b979e9ea1ff822b3fd26c() => "d95ce74bede69ad53327703b0afd9d93";
        public static string a8bd9a97cbad833bc352f47535c00320() => "a8ee99e4c18367a239a5aae73fcd39d6";
        public static string d7e2c9feaded425c8f73763ccf7397a2() => "e252d8f93391bcc6619c38b18753ab6c";
        public static string abdd6a7c21e5905a2140595afbd4c2ad() => "ab15d189bfbda9bf7ce73dee89a7a41b";
        public static string a4dfb360a16671471ddbad3b7d76ba3a() => "a775a63846b6a3a66afff871a8061bbd";
        public static string a99904b20f11a4f01c0d2dd8ac5ae09a() => "fb67d07bccc9c3c7d66c04a4d04364db";
        public static string ad9d6c17eeae275ac9ba9171261b93bd() => "a5e018481ba481a540d7658ca767fb2e";
        public static string ad7b33fc26ca22c20aaaaa97fecc43d8() => "a20eb5b696ea2a657c0db1e25adc7da1";
        public static string a405abb88074d280b6a02283edb526c7() => "ad682ecaeed27c538a9758bc13b6e179";
        public static string aba64aadeaaa947916dfb6a66866e1ca() => "b5ca4406a7e0b4f20a0ffa5ffdd8f0a2";
        public static string a5eaf233669adc62acf13417cb9649ca() => "a601f08cf49767cc695e98957d6a17e4";
        public static string ff50b4aa1c9cc2197ef898436641c911() => "ae801aa9f7292d1ad9140e85dcea111f";
        public static string a266bb21c655c9dc496209b9fabac19a() => "ab56e765f7b47ed3b0bc3bf1bd5ec1a0";
        public static string a00aaab886b1c22ab4ad6a5c6d127eab() => "a336a2c49b0045fa1340bf899fa85ea0";
        public static string ae6a5bd51b64ddaa4a7f46edd9d46bcb() => "ae1184ce0b80cf8f1a6a85985c688aca";
        public static string ca2b41be3f8a3bb7ed4f9306665e45fe() => "ae8d115eb4ba2b9e9479fa87dbe14ee1";
        public static string d11fd4f5e84304758ca1694f700fa671() => "a8a5aeb3a9ed28f9a79ec454b259e5d0";
        public static string a4a349849bf639be98407a548ee50b55() => "d9b7d9073e68e39cc86b834810845d62";
        public static string a300aa886cad217bfada654e0dcff67a() => "c07b0b4d7660314f711a68fc47c4ab38";
        public static string a8791f322c1bfc3de6141788d3b8666f() => "a306a0a670067b5b27e766335d3da0fa";
        public static string a3bb739feccd8c8bf81f361003b56bfa() => "a0781641129ea4de0449ccb1fba670da";
        public static string b0de8152897621491a02ff8e50bdc0d1() => "a00f6fa0edb608ee5cc3cfa63f1c94cc";
        /// <summary>
        /// The last of the constant-returning methods. Like the rest, it has no side effects and
        /// does not depend on the order of calls.
        /// </summary>
        public static string ada770cc56ed4407b6aaf10ad4e72b4d() => "ad7532d5b3860a408fbe01f9455dca36";
    }
}
