/*
 * Drives the intro, store and test scenes with typed commands from Play. It then checks which
 * pages are shown, which scene is loaded, what PlayerPrefs holds and which lines were logged.
 * Pages reduces the intro's state to the names of its visible pages. The store tests read
 * Purchaser's private static controller by reflection and call ProcessPurchase directly, so an
 * unlock can be tested without the payment path, which only ever fails here.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 1, 13 and 14: the intro story, the cannon purchase and the dot-picking check.</summary>
    public class IntroStoreTests : Play
    {
        static string[] Pages()
        {
            // Only active objects count, so a hidden page drops out of the list and the story
            // normally reads as one page name.
            return Host.objects.Where(g => g.activeSelf && g.name.StartsWith("page ")).Select(g => g.name).ToArray();
        }

        [Fact]
        public void TheIntroPagesStepAndPlayingStoresTheStorySoALaterStartSkipsIt()
        {
            Do("load intro");
            Assert.Equal(new[] { "page 1" }, Pages());
            // Five presses move from page 1 to page 6, and the two back presses below return to
            // page 4.
            Do("press nextFshowS", "press nextFshowS1", "press nextFshowS2", "press nextFshowS3", "press nextFshowS4");
            Assert.Equal(new[] { "page 6" }, Pages());
            Do("press backFshowS4", "press backFshowS3");
            Assert.Equal(new[] { "page 4" }, Pages());
            Do("press playFshowS5");
            Assert.Equal("ModeSelection", Host.scene);
            Assert.Equal("watched", PlayerPrefs.GetString("story"));
            // With the story key stored, a new launch of the intro goes straight on to
            // ModeSelection.
            Do("load intro");
            Assert.Equal("ModeSelection", Host.scene);
        }

        [Fact]
        public void BuyingTheCannonIsAnsweredUnpaidAndRestoringIsNotSupportedHere()
        {
            Do("load store");
            // Loading the store must already have set the static controller, or the presses below
            // would have nothing to buy through.
            Assert.NotNull(typeof(Purchaser).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            Do("press BuyNonConsumable", "press RestorePurchases");
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'cannon', PurchaseFailureReason: PaymentDeclined", logs);
            Assert.Contains(logs, l => l.StartsWith("RestorePurchases FAIL. Not supported on this platform."));
            Assert.Equal("", PlayerPrefs.GetString("cannon"));
            Assert.True(Shown("buy cannon button"));
        }

        [Fact]
        public void OnlyAPaidCannonUnlocksAndThenTheButtonStaysHidden()
        {
            Do("load store");
            Purchaser purchaser = GameObject.Find("store").GetComponent<Purchaser>();
            // A product other than the cannon must leave both the key and the button as they were.
            purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("coins")));
            Assert.Equal("", PlayerPrefs.GetString("cannon"));
            Assert.True(Shown("buy cannon button"));
            purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("cannon")));
            Assert.Equal("unlocked", PlayerPrefs.GetString("cannon"));
            Assert.False(Shown("buy cannon button"));
            // Reloading shows that the hidden button comes from the stored key, not from state
            // left in the object.
            Do("load store");
            Assert.False(Shown("buy cannon button"));
        }

        [Fact]
        public void PressingADotLogsItAndTheSelectionEndsOverAnotherDot()
        {
            // A drag from a dot back onto the same dot keeps it selected, so waiting logs it
            // again.
            Do("load test", "drag 1-1 1-1");
            Assert.Contains("dot 1-1", logs);
            logs.Clear();
            Do("wait 0.1");
            Assert.Contains("dot 1-1", logs);
            // Ending the drag over another dot ends the selection, so waiting afterwards logs
            // nothing.
            Do("drag 1-1 1-2");
            Assert.Contains("dot 1-2", logs);
            logs.Clear();
            Do("wait 0.1");
            Assert.Empty(logs);
        }
    }
}
