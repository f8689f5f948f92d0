/*
 * Drives the publisher steps against the live singletons, with the constructor loading the tables,
 * setting the platform and clearing the EULA flag so that each test starts unagreed. The first
 * test resets initialisation, walks the EULA screen, then signs in as guest and reads the profile,
 * checking each step through its callback's result. The second test checks when the join button
 * works and that Show resets the agreements.
 */
using System.Reflection;
using Joycity;
using UnityEngine;
using UnityEngine.UI;
using Welmeza;
using Xunit;
using static TELRATO.Tests.Screens;

namespace TELRATO.Tests
{
    // the publisher SDK's initialise, EULA, guest login and profile through IXRENIXDradevoManager,
    // in the order Intro's publisher steps call them.
    public class PublisherTest : GameTest
    {
        readonly ContentsManager _contents = TSingleton<ContentsManager>.instance;

        public PublisherTest()
        {
            TableManager.instance.LoadIntrodata();
            TableManager.instance.Load();
            UIManager.instance.SetPlatformType(Framework.Platform.Daydream);
            IXRENIXDradevoManager.SetAllowedEULA(false);
        }

        [Fact]
        public void InitialiseAcceptTheEulaSignInAsGuestAndReadTheProfile()
        {
            bool? initialised = null;
            // Resetting the flag and the zone URL lets Initialize run again in this test, and the
            // frame is run before its callback's result is read.
            IXRENIXDradevoManager._isInitialized = false;
            IXRENIXDradevoManager._url = "http://127.0.0.1/gbranch/branch/getzone";
            IXRENIXDradevoManager.Initialize(result => initialised = result);
            PlayerLoop.RunFrame();
            Assert.True(initialised);

            Assert.False(IXRENIXDradevoManager.isAllowedEULA());
            bool allowed = false;
            _contents._eulaUI.Show(() => allowed = true);
            Inspector<Toggle>(_contents._eulaUI, "_allow1").isOn = true;
            Inspector<Toggle>(_contents._eulaUI, "_allow2").isOn = true;
            Assert.True(Inspector<Button>(_contents._eulaUI, "_join").interactable);
            Inspector<Button>(_contents._eulaUI, "_join").onClick.Invoke();
            Assert.True(allowed);
            _contents._eulaUI.Hide();
            // The screen's callback only sets a local flag, so the agreement is stored by this
            // explicit call.
            IXRENIXDradevoManager.SetAllowedEULA(true);
            Assert.True(IXRENIXDradevoManager.isAllowedEULA());

            bool? login = null;
            IXRENIXDradevoManager.AutoLogin(result => login = result);
            Assert.True(login);
            bool? profile = null;
            IXRENIXDradevoManager.GetProfile(result => profile = result);
            Assert.True(profile);
            // A non-zero user key is taken as the sign that the profile was read.
            Assert.NotEqual(0, DradevoUser.Instance.LocalUser.userKey);
        }

        [Fact]
        public void JoinNeedsBothAgreementsAndEachShowClearsThem()
        {
            bool allowed = false;
            _contents._eulaUI.Show(() => allowed = true);
            Toggle first = Inspector<Toggle>(_contents._eulaUI, "_allow1");
            Button join = Inspector<Button>(_contents._eulaUI, "_join");
            first.isOn = true;
            // With one of the two toggles on, join stays disabled, and invoking it does not call
            // back.
            Assert.False(join.interactable);
            join.onClick.Invoke();
            Assert.False(allowed);

            Inspector<Toggle>(_contents._eulaUI, "_allow2").isOn = true;
            // Showing the screen again turns the first toggle back off, so join still refuses even
            // though the second toggle was set.
            _contents._eulaUI.Show(() => allowed = true);
            Assert.False(first.isOn);
            join.onClick.Invoke();
            Assert.False(allowed);
        }

    }
}
