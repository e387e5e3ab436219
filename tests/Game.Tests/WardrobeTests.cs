/*
 * Exercises the wardrobe: the clothes scene's tabs and goods list, previewing and saving a suit,
 * buying an unowned suit against a test server's coin balance, and the goods model's storage of
 * owned and preferred goods. Items reads the live goods list by returning the item names whose
 * named flag child is active, and Skin reads the model's current skin. Ownership is checked both
 * on screen and through PrefsUtils, where owned ids are stored as one string with each id followed
 * by a semicolon.
 */
using System.Linq;
using Common.System.Base.Data;
using Models.Skins;
using UnityEngine;
using UnityEngine.UI;
using Wardrobe;
using Wardrobe.entity;
using Wardrobe.model;
using Xunit;

namespace Game.Tests
{
    public class WardrobeTests : BusinessGame
    {
        const string W = "UiManager/UiWardrobe(Clone)", Goods = W + "/m_GoodsScrollView/Viewport/Content/", Buy = W + "/foregroundCanvas/UiBuyDialog(Clone)";

        /// <summary>
        /// Collects each active transform under the goods content named after the flag and returns
        /// its parent's name, which is the goods item; on a fresh start Items("OwnedFlag") yields
        /// only suit_white_T_shirt.
        /// </summary>
        static string[] Items(string flag) => GameObject.Find(W + "/m_GoodsScrollView/Viewport/Content").GetComponentsInChildren<Transform>()
            .Where(t => t.name == flag && t.gameObject.activeInHierarchy).Select(t => t.parent.name).ToArray();

        static int Skin => Object.FindObjectOfType<ModelSkinController>().Skin;

        private void Open()
        {
            LogIn();
            Play("ClothesScene");
        }

        [Fact]
        public void TabsListTheGoodsASuitIsPreviewedAFreeOneSavedAndBackGoesToTheToolBox()
        {
            Open();
            // The suit tab starts with nine goods, the white T-shirt both owned and checked, and
            // five marked coming soon.
            Assert.Equal((9, "suit_white_T_shirt", "suit_white_T_shirt"), (Items("Name").Length, Items("CheckedFlag").Single(), Items("OwnedFlag").Single()));
            Assert.Equal(5, Items("ComingSoonFlag").Length);
            Do("click " + W + "/m_TabLayout/Hair");
            Assert.Equal((6, "hair_style_default"), (Items("Name").Length, Items("CheckedFlag").Single()));
            Do("click " + W + "/m_TabLayout/Background");
            Assert.Equal(new[] {"bg_style_default"}, Items("Name"));
            Do("click " + W + "/m_TabLayout/Suit");
            Do("click " + Goods + "suit_college");
            // Clicking a suit only previews it: the skin becomes 30 and the item is checked, but
            // nothing is stored yet.
            Assert.Equal((30, "suit_college"), (Skin, Items("CheckedFlag").Single()));
            Do("click " + Goods + "suit_doggy");
            Do("click " + W + "/SaveBtnUi");
            // Saving a suit with no price dialog stores it as preferred and owned, and both skin
            // values read 0 afterwards.
            Assert.Equal((0, 0, "suit_doggy", "suit_doggy;"), (Skin, PrefsUtils.GetCurrentHumanSkin("aii"), PrefsUtils.GetPreferenceClothesId(), PrefsUtils.GetOwnedClothesGoodsIds("")));
            Assert.Contains("suit_doggy", Items("OwnedFlag"));
            Assert.Contains("SavePromptUi [ChatMessageView]", Tree());
            Do("click " + W + "/m_BackImage");
            Engine.RunSeconds(3);
            Assert.Contains("ToolBoxScene [ToolBoxScene]", Tree());
        }

        [Fact]
        public void UnownedSuitIsCancelledBoughtOrNeedsARecharge()
        {
            // The player starts with 100 coins, below the 400 price, so the first purchase must
            // reach the coin-not-enough dialog.
            StartServer().StartCoins = 100;
            Play("MainScene");
            Play("ClothesScene");
            var user = Server.Users.Values.Single();
            Do("click " + Goods + "suit_college");
            Do("click " + W + "/SaveBtnUi");
            Assert.Equal(("学院风", "400"), (GameObject.Find(Buy + "/goodsTitleUi").GetComponent<Text>().text, GameObject.Find(Buy + "/priceTextUi").GetComponent<Text>().text));
            Do("click " + Buy + "/cancelButtonUi");
            // Cancel keeps the buy dialog but moves it under the cache canvas instead of
            // destroying it.
            Assert.Equal("CacheCanvas(Clone)", Object.FindObjectOfType<BuyDialog>().transform.parent.name);
            Do("click " + W + "/SaveBtnUi");
            Do("click " + Buy + "/buyButtonUi");
            Engine.Step(3);
            Do("click " + W + "/ForegroundCanvas/UiCoinNotEnoughDialog(Clone)/chargeButtonUi");
            var tree = Tree();
            Assert.Contains("ChargeDialog(Clone)", tree);
            // Following the charge button replaces the shortage dialog with the charge dialog, and
            // nothing has been bought yet.
            Assert.DoesNotContain("UiCoinNotEnoughDialog", tree);
            Assert.Equal("", PrefsUtils.GetOwnedClothesGoodsIds(""));
            // Raising the server-side balance to 1000 lets the second purchase go through: 1000
            // minus 400 leaves 600, both stored and on the coin label.
            user.Coins = 1000;
            Do("click " + W + "/SaveBtnUi");
            Do("click " + Buy + "/buyButtonUi");
            Engine.Step(5);
            Assert.Equal(("suit_college;", 600, "600"), (PrefsUtils.GetOwnedClothesGoodsIds(""), PrefsUtils.GetCurrentCoins(),
                GameObject.Find(W + "/m_GoldCoinPanel/CoinAmountText").GetComponent<Text>().text));
            Assert.Contains("suit_college", Items("OwnedFlag"));
        }

        [Fact]
        public void OwnedGoodsAreKeptOnceAndThePreferredSuitIsChecked()
        {
            // Uses the goods model directly, without the scene, to check how owned and preferred
            // goods are stored.
            var model = new GoodsModel();
            var suits = model.GetClothesSuitList();
            Assert.Equal(("suit_white_T_shirt", "suit_white_T_shirt"), (suits.Single(g => g.IsChecked).Bean.ProductId, suits.Single(g => g.IsOwned).Bean.ProductId));
            model.SaveOwnedGoods(GoodsCategory.CATEGORY_CLOTHES_SUIT, "suit_college");
            model.SaveOwnedGoods(GoodsCategory.CATEGORY_CLOTHES_SUIT, "suit_college");
            // The repeated save and the blank id are both expected to add nothing, and the
            // hair-style save leaves the clothes string alone, so only "suit_college;" remains.
            model.SaveOwnedGoods(GoodsCategory.CATEGORY_CLOTHES_SUIT, " ");
            model.SaveOwnedGoods(GoodsCategory.CATEGORY_HAIR_STYLE, "hair_style_001");
            model.SavePreferenceOfGoods(GoodsCategory.CATEGORY_CLOTHES_SUIT, "suit_casual");
            model.SavePreferenceOfGoods(GoodsCategory.CATEGORY_HAIR_STYLE, "hair_style_001");
            Assert.Equal(("suit_college;", "suit_casual"), (PrefsUtils.GetOwnedClothesGoodsIds(""), PrefsUtils.GetPreferenceClothesId()));
            suits = model.GetClothesSuitList();
            Assert.Equal("suit_casual", suits.Single(g => g.IsChecked).Bean.ProductId);
            // The white T-shirt counts as owned even though the stored string holds only
            // suit_college, and it is listed first.
            Assert.Equal(new[] {"suit_white_T_shirt", "suit_college"}, suits.Where(g => g.IsOwned).Select(g => g.Bean.ProductId));
            // After a hair preference is saved, the test still expects the default hair style to
            // be the checked one.
            Assert.Equal(new[] {"hair_style_default"}, model.GetHairStyleList().Where(g => g.IsChecked).Select(g => g.Bean.ProductId));
        }
    }
}
