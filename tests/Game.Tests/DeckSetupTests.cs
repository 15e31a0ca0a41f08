/*
 * Drives the card deck setup screen through an AppHost that stands in for a running app: each test
 * opens the screen from the home screen's "Cards/Deck" element and then acts only through clicks,
 * drags, key presses and frame steps. The helpers find the screen through AppHost.app on every
 * call and read card views under three named containers: UnitDeck, SpellDeck and Inventory. The
 * assertions compare what those containers show with the user's unitDeck, spellDeck and card
 * collection. They cover display, drag-and-drop rules, randomizing, the card info window, upgrades
 * and saving when the screen is left.
 */
using System.Linq;
using App.Home;
using App.Users;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows.Default;
using Games.TR.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class DeckSetupTests
    {
        /// <summary>
        /// Read anew on every access, so it follows whichever app AppHost currently holds rather
        /// than one captured when the test started.
        /// </summary>
        private static CardDeckSetupScreen screen
        {
            get { return AppHost.app.cardDeckSetupScreen; }
        }

        /// <summary>
        /// The container name is a path relative to the screen's root rect transform; the
        /// index-based assertions below depend on the order these views come back in.
        /// </summary>
        private static AppCardView[] Views(string container)
        {
            return AppHost.Children<AppCardView>(screen.rectTransform.Find(container));
        }

        /// <summary>
        /// Maps each view to its AppCard so the result can be compared directly with the user's
        /// deck lists.
        /// </summary>
        private static AppCard[] Cards(string container)
        {
            return Views(container).Select(v => v.appCard).ToArray();
        }

        /// <summary>
        /// The caller disposes the returned host with a using block; the click on the home screen
        /// element is what opens the deck screen.
        /// </summary>
        private static AppHost OpenScreen()
        {
            var host = new AppHost();
            host.Click(AppHost.Screen("Cards/Deck"));
            return host;
        }

        /// <summary>
        /// The drag starts on the source's inner cardView object but lands on the target view's own
        /// object; the assertion requires the drop to be accepted, and two frames run before
        /// callers read the containers again.
        /// </summary>
        private static void Drag(AppHost host, AppCardView from, AppCardView to)
        {
            Assert.True(PointerInput.Drag(from.cardView.gameObject, to.gameObject));
            host.Frames(2);
        }

        [Fact]
        public void ScreenShowsBothDecksAndTheRestOfTheCollection()
        {
            using (OpenScreen())
            {
                var user = AppHost.app.trAppUser;
                Assert.Same(screen, ScreenManager.instance.currentScreen);
                Assert.Equal(user.unitDeck, Cards("UnitDeck"));
                Assert.Equal(user.spellDeck, Cards("SpellDeck"));
                var inventory = Cards("Inventory");
                // The inventory shows every owned card except the eight in the decks, four unit
                // and four spell, so a 20-card collection shows 12.
                Assert.Equal(user.cards.GetKeys().Count - 8, inventory.Length);
                Assert.DoesNotContain(inventory, c => user.unitDeck.Contains(c) || user.spellDeck.Contains(c));

                var view = Views("UnitDeck")[0];
                // The Exp label shows current points over the requirement of the next level, taken
                // from cardLevels[level + 1]; a level 0 card with 12 points and 20 required for
                // level 1 reads "12/20".
                var next = view.appCard.template.cardLevels[view.appCard.level + 1];
                Assert.Equal(view.appCard.expPoints + "/" + next.expRequired, AppHost.Text(view, "Exp"));
                // The Level badge is active only for cards above level 0.
                Assert.Equal(view.appCard.level > 0, view.cardView.transform.Find("Level").gameObject.activeSelf);
            }
        }

        [Fact]
        public void DroppedCardReplacesOrSwapsWithinItsKind()
        {
            using (var host = OpenScreen())
            {
                // Dropping an inventory card on unit slot 1 puts it in that slot, and the card it
                // displaced goes to the end of the inventory.
                var dragged = Cards("Inventory")[0];
                var replaced = Cards("UnitDeck")[1];
                Drag(host, Views("Inventory")[0], Views("UnitDeck")[1]);
                Assert.Same(dragged, Cards("UnitDeck")[1]);
                Assert.Same(replaced, Cards("Inventory").Last());

                var spells = Cards("SpellDeck");
                // This drop onto the spell deck is expected to leave that deck exactly as it was.
                Drag(host, Views("Inventory")[0], Views("SpellDeck")[0]);
                Assert.Equal(spells, Cards("SpellDeck"));

                // A drag within one deck swaps the two slots: moving slot 0 onto slot 3 turns [s0,
                // s1, s2, s3] into [s3, s1, s2, s0].
                Drag(host, Views("SpellDeck")[0], Views("SpellDeck")[3]);
                Assert.Equal(new[] { spells[3], spells[1], spells[2], spells[0] }, Cards("SpellDeck"));
            }
        }

        [Fact]
        public void RandomizeFillsEachDeckWithFourCardsOfItsKind()
        {
            using (var host = OpenScreen())
            {
                host.Click(screen.rectTransform.Find("RandomizeButton"));

                var units = Cards("UnitDeck");
                var spells = Cards("SpellDeck");
                // Four distinct cards means each deck is full and holds no duplicates; the next
                // line checks that every card is of the deck's kind.
                Assert.Equal(4, units.Distinct().Count());
                Assert.All(units, c => Assert.Equal(CardType.Unit, c.cardTemplate.type));
                Assert.Equal(4, spells.Distinct().Count());
                Assert.All(spells, c => Assert.Equal(CardType.Spell, c.cardTemplate.type));
                // Randomizing only reshuffles which cards sit in the decks, so the inventory still
                // shows the collection minus eight.
                Assert.Equal(AppHost.app.trAppUser.cards.GetKeys().Count - 8, Cards("Inventory").Length);
            }
        }

        [Fact]
        public void CardInfoShowsTheCardAndClosesWithBackOrEscape()
        {
            using (var host = OpenScreen())
            {
                var card = Cards("SpellDeck")[0];
                // Clicking a deck card opens a CardInfoWindow, which AppHost.window exposes.
                host.Click(Views("SpellDeck")[0].transform);

                var window = Assert.IsType<CardInfoWindow>(AppHost.window);
                // The name and description come from static view data keyed by the template's
                // viewDataId, not from the card itself.
                var viewData = AppHost.app.staticGameViewData.cards[card.cardTemplate.viewDataId];
                Assert.Equal(viewData.name, AppHost.Text(window, "Name"));
                Assert.Equal(viewData.description, AppHost.Text(window, "Info/Text"));
                // The parameter rows sit under "Params/1"; this spell card must list at least one
                // row named "Hit power" or "Cooldown".
                Assert.Contains(AppHost.Children<SimpleParameterView>(window.transform.Find("Params/1")), p => AppHost.Text(p, "Name") == "Hit power" || AppHost.Text(p, "Name") == "Cooldown");

                host.Click(window.transform.Find("BackButton"));
                Assert.Null(AppHost.window);

                host.Click(Views("SpellDeck")[0].transform);
                // Escape closes the window just as Back does and keeps the deck screen current
                // rather than leaving it.
                host.Key(KeyCode.Escape);
                Assert.Null(AppHost.window);
                Assert.Same(screen, ScreenManager.instance.currentScreen);

                // A unit card lists its unit's hit range.
                host.Click(Views("UnitDeck")[0].transform);
                // The casts assume the first unit deck card's action spawns a unit entity, whose
                // template is looked up by the spawn action's entityTemplate key.
                var spawn = (Games.TR.Data.Static.Actions.SpawnActionTemplate)Cards("UnitDeck")[0].cardTemplate.actionTemplate;
                var unit = (Games.TR.Data.Static.Entities.UnitEntityTemplate)AppHost.app.staticGameData.entityTemplates[spawn.entityTemplate];
                // Single requires exactly one "Hit range" row; its value must equal the entity
                // template's hitRange as text.
                var range = AppHost.Children<SimpleParameterView>(AppHost.window.transform.Find("Params/1")).Single(p => AppHost.Text(p, "Name") == "Hit range");
                Assert.Equal(unit.hitRange.ToString(), AppHost.Text(range, "Value"));
            }
        }

        [Fact]
        public void UpgradeIsOfferedWithEnoughExperienceAndRaisesTheLevel()
        {
            using (var host = OpenScreen())
            {
                var cards = Cards("UnitDeck");
                // Both cards must be below maxLevel so that cardLevels[level + 1] exists; poor
                // must differ from rich.
                var rich = cards.First(c => c.level < c.template.maxLevel);
                var poor = cards.First(c => c != rich && c.level < c.template.maxLevel);
                var required = rich.template.cardLevels[rich.level + 1].expRequired;
                // rich gets 7 points over the next level's requirement and poor one point short,
                // so the upgrade should be offered only for rich, and the surplus 7 should remain
                // afterwards.
                rich.expPoints = required + 7;
                poor.expPoints = poor.template.cardLevels[poor.level + 1].expRequired - 1;
                var level = rich.level;

                host.Click(Views("UnitDeck")[cards.ToList().IndexOf(poor)].transform);
                Assert.False(AppHost.window.transform.Find("Info/Buttons/UpgradeButton").gameObject.activeSelf);
                // Escape closes poor's window before rich's card is clicked, so the next window
                // lookup finds rich's info.
                host.Key(KeyCode.Escape);

                host.Click(Views("UnitDeck")[cards.ToList().IndexOf(rich)].transform);
                host.Click(AppHost.window.transform.Find("Info/Buttons/UpgradeButton"));
                // The upgrade is not applied until it is confirmed in a YesNoWindow.
                var confirm = Assert.IsType<YesNoWindow>(AppHost.window);
                host.Click(confirm.transform.Find("YesButton"));

                // Level rises by one, the required points are spent leaving 7, the card switches
                // to the template named by the new level entry, and the info window is shown
                // again.
                Assert.Equal(level + 1, rich.level);
                Assert.Equal(7, rich.expPoints);
                Assert.Equal(rich.template.cardLevels[level + 1].cardTemplate, rich.cardTemplate.id);
                Assert.IsType<CardInfoWindow>(AppHost.window);
            }
        }

        [Fact]
        public void BackSavesAChangedDeckAndShowsItOnTheHomeScreen()
        {
            using (var host = OpenScreen())
            {
                var user = AppHost.app.trAppUser;
                // The list object is captured so that identity shows whether the screen wrote a
                // new deck.
                var unchanged = user.unitDeck;
                host.Click(screen.rectTransform.Find("BackButton"));
                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
                // Leaving without changes keeps the very same list object, while a changed deck is
                // replaced by a new list, as the assertions after Escape show.
                Assert.Same(unchanged, user.unitDeck);

                host.Click(AppHost.Screen("Cards/Deck"));
                var newCard = Cards("Inventory")[0];
                Drag(host, Views("Inventory")[0], Views("UnitDeck")[0]);
                // Escape leaves the deck screen just as the Back button does, saving the change.
                host.Key(KeyCode.Escape);

                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
                Assert.NotSame(unchanged, user.unitDeck);
                Assert.Same(newCard, user.unitDeck[0]);
                // The home screen's own "Cards/Deck" element shows the new first card.
                Assert.Same(newCard, AppHost.Children<AppCardView>(AppHost.Screen("Cards/Deck"))[0].appCard);
                Assert.Null(AppHost.window);
            }
        }
    }
}
