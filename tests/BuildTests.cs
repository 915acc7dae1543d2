/*
 * Checks two parts of the offline board outside the menus: the deal of the shuffled 32-card deck
 * across four seats, and a card that lifts when clicked. Each test starts its own Play and
 * disposes it at the end of its using block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BuildTests
    {
        // The offline board's deal: the shuffled deck, its two hands given out from the dealer on.
        [Fact]
        public void TheOfflineDealGivesEachSeatEightDifferentCardsAndTheFourSeatsAllThirtyTwo()
        {
            using (var play = new Play().Start())
            {
                SceneManager.LoadScene("main");
                play.Do("wait 0.1");
                GameObject board = GameObject.Find("GameController");
                GameController game = board.GetComponent<GameController>();
                CardDistributor distributor = board.GetComponent<CardDistributor>();

                // The shuffled list replaces cards29 before the deal, because the distributor
                // deals from it. Dealer 3 is passed to both hands.
                game.cards29 = board.GetComponent<CardShuffler>().ShuffleCardFirstRound(game.cards29);
                distributor.DistributeFirstHand(3);
                distributor.DistributeSecondHand(3);

                // Each seat holds 8 distinct ids, and together the seats hold 1 to 32 exactly
                // once. With dealer 3, seat 2 gets the deck's first four cards.
                Assert.All(distributor.playerState, seat => Assert.Equal(8, seat.Distinct().Count()));
                Assert.Equal(Enumerable.Range(1, 32), distributor.playerState.SelectMany(seat => seat).OrderBy(id => id));
                Assert.Equal(game.cards29.GetRange(0, 4), distributor.playerState[2].GetRange(0, 4));
            }
        }

        // MoveTheCard, on no board's card yet: a clicked or touched card rises by one.
        [Fact]
        public void AClickedCardRises()
        {
            using (new Play().Start())
            {
                GameObject card = new GameObject("Card");
                // A new object sits at the origin, so one call must leave its y at exactly 1.
                card.AddComponent<MoveTheCard>().OnClickOrTouch();
                Assert.Equal(1f, card.transform.position.y);
            }
        }
    }
}
