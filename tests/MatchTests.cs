/*
 * Plays whole matches through the host's text commands, with each test starting from the menu and
 * reaching the arena by way of HostTest.Arena. The deck, the spawners, the docks and the doctors
 * share one deck list, so many checks read its front or its end with Last. Frame counts are tied
 * to the countdown and the clock: Arena's default 181 frames is the countdown, and "set time 1"
 * gives a minute that the GUI shows as 0:59 one second in.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSettings.ITEM_COLOR;

public class MatchTests : HostTest
{
    [Fact]
    public void DeckGives58ShuffledCardsDrawsFromTheFrontAndTakesBackAtTheEnd()
    {
        Arena(countdown: false);
        var deck = Find<Deck>();
        // Generate is called again after the spawners have already drawn, so the full count of 58
        // can be checked.
        deck.Generate();
        Assert.Equal((58, 21, 17, 20), (deck.deck.Count, deck.deck.Count(c => c.StartsWith("ORGAN")),
            deck.deck.Count(c => c.StartsWith("VIRUS")), deck.deck.Count(c => c.StartsWith("MEDICINE"))));
        // The deck counts as shuffled only if its first four cards differ from this ordered run of
        // organs.
        Assert.NotEqual("ORGANRED ORGANGREEN ORGANBLUE ORGANYELLOW", string.Join(" ", deck.deck.Take(4)));

        string front = deck.deck[0];
        Assert.Equal(front, deck.Get());
        // Put sends a card to the end and not the front, so the count returns to 58 with the taken
        // card last.
        deck.Put(front);
        Assert.Equal((58, front), (deck.deck.Count, deck.deck[^1]));
        deck.deck.Clear();
        // An empty deck throws on Get rather than returning null; the spawners must therefore
        // check the count before drawing.
        Assert.Throws<ArgumentOutOfRangeException>(() => deck.Get());
    }

    [Fact]
    public void CardsSpinWhileRotateIsOn()
    {
        Arena(countdown: false);
        // Arena(countdown: false) has drawn no frames yet, but the spawners already hold cards, so
        // Spawners()[0].item is set.
        Item item = Spawners()[0].item;
        Transform model = item.transform.GetChild(0);
        Run("frames 60");
        // After 60 frames the model is expected at x 90 and y 45; with rotate off, another 60
        // frames must leave x at 90.
        Assert.Equal(90f, model.localEulerAngles.x, 3);
        Assert.Equal(45f, model.localEulerAngles.y, 3);
        item.rotate = false;
        Run("frames 60");
        Assert.Equal(90f, model.localEulerAngles.x, 3);
    }

    [Fact]
    public void DockMovesThroughItsStatesAndReturnsCardsToTheDeck()
    {
        // The dock runs through VOID, HEALTHY, INFECTED, VACCINTED and INVULNERABLE, and each card
        // it takes in or sends away must land at the end of the deck.
        Arena();
        Dock red = DockOf(0, RED);
        // A virus on an empty dock is refused.
        Assert.False(red.PutItem(Card(0, "VIRUSRED")));
        Assert.True(red.PutItem(Card(0, "ORGANRED")) && red.state == Dock.STATE.HEALTHY && red.organ.activeSelf);
        Assert.True(red.PutItem(Card(0, "VIRUSMULTI")) && red.state == Dock.STATE.INFECTED && red.fxInfected.isPlaying);
        Assert.True(red.PutItem(Card(0, "MEDICINERED")) && red.state == Dock.STATE.HEALTHY && !red.fxInfected.gameObject.activeSelf);
        // Curing sends the virus and the medicine back to the deck, in the order they were played.
        Assert.Equal("VIRUSMULTI MEDICINERED", Last(2));
        Assert.True(red.PutItem(Card(0, "MEDICINEMULTI")) && red.state == Dock.STATE.VACCINTED && red.fxVaccinated.isPlaying);
        Assert.True(red.PutItem(Card(0, "MEDICINERED")) && red.state == Dock.STATE.INVULNERABLE && red.fxInvulnerable.isPlaying);
        Assert.False(red.fxVaccinated.isPlaying);
        int cards = Find<Deck>().deck.Count;
        // Because || stops early, the medicine is put only if the virus was refused; both must
        // fail for the assert to hold.
        Assert.False(red.PutItem(Card(0, "VIRUSRED")) || red.PutItem(Card(0, "MEDICINERED")));
        // A refused card must not reach the deck, so its count stays the same.
        Assert.Equal(cards, Find<Deck>().deck.Count);
    }

    [Fact]
    public void VirusOnAVaccinatedOrganSendsBothBackAndASecondVirusDestroysTheOrgan()
    {
        Arena();
        Dock blue = DockOf(1, BLUE);
        blue.PutItem(Card(0, "ORGANMULTI"));
        blue.PutItem(Card(0, "MEDICINEBLUE"));
        Assert.True(blue.PutItem(Card(0, "VIRUSBLUE")));
        Assert.Equal((Dock.STATE.HEALTHY, false), (blue.state, blue.fxVaccinated.isPlaying));
        // Only the vaccinated state's medicine and the new virus go back; the organ stays and its
        // dock is HEALTHY again.
        Assert.Equal("MEDICINEBLUE VIRUSBLUE", Last(2));

        // A blue virus is refused by the green dock, even on the same player.
        Assert.False(DockOf(1, GREEN).PutItem(Card(0, "VIRUSBLUE")));
        blue.PutItem(Card(0, "VIRUSMULTI"));
        Assert.True(blue.PutItem(Card(0, "VIRUSBLUE")));
        Assert.Equal((Dock.STATE.VOID, false, true), (blue.state, blue.organ.activeSelf, blue.fxDestroyed.isPlaying));
        // Destroying the organ returns the virus just played, then the first virus, then the organ
        // itself.
        Assert.Equal("VIRUSBLUE VIRUSMULTI ORGANMULTI", Last(3));
    }

    [Fact]
    public void DoctorTakesACardSlowsDownAndPlaysItOnTheDockOfItsColourOnly()
    {
        var match = Arena();
        Doctor doctor = match.doctors[0];
        // Deal puts the green organ first in the deck, so the first spawner shows it when the
        // doctor reaches it.
        Deal("ORGANGREEN");
        TakeFromFirstSpawner();
        // Carrying a card drops the doctor's speed from 10 to 7.5.
        Assert.Equal(("ORGANGREEN", 7.5f), (doctor.itemCatched.name, doctor.navAgent.speed));
        Assert.True(doctor.anim.GetBool("item"));

        Run("hold A 45", "hold S 41", "frames 5", "hold LeftControl 1");
        // The red dock refuses the green organ, and the doctor keeps holding it.
        Assert.Equal((Dock.STATE.VOID, "ORGANGREEN"), (DockOf(0, RED).state, doctor.itemCatched.name));
        Run("hold D 9", "hold S 1", "frames 5", "hold LeftControl 1");
        // Once the card is played, the hand is empty and the speed is back at 10.
        Assert.Equal((Dock.STATE.HEALTHY, null, 10f), (DockOf(0, GREEN).state, doctor.itemCatched, doctor.navAgent.speed));
        Assert.Null(doctor.otherCollision);
        Run("hold S 10");
        // otherCollision is only set after the doctor walks into the green dock.
        Assert.Equal(DockOf(0, GREEN).transform, doctor.otherCollision);
    }

    [Fact]
    public void DoctorStealsAnotherDoctorsCard()
    {
        var match = Arena();
        Deal("VIRUSYELLOW");
        TakeFromFirstSpawner();
        // Player 2 walks with the arrow keys and takes the card with RightControl, so both the
        // card and the slower speed pass to doctors[1].
        Run("hold UpArrow 26", "hold LeftArrow 39", "frames 5", "hold RightControl 1");
        Assert.Equal((null, 10f), (match.doctors[0].itemCatched, match.doctors[0].navAgent.speed));
        Assert.Equal(("VIRUSYELLOW", 7.5f), (match.doctors[1].itemCatched.name, match.doctors[1].navAgent.speed));
    }

    [Fact]
    public void SpawnerRefillsFromTheDeckAndTheTrashReturnsCards()
    {
        Arena();
        var deck = Find<Deck>();
        Deal("MEDICINEYELLOW", "ORGANBLUE", "VIRUSGREEN", "ORGANMULTI");
        Spawner first = Spawners()[0];
        // Deal leaves the first dealt card on the first spawner.
        Assert.Equal("MEDICINEYELLOW", first.item.name);
        TakeFromFirstSpawner();
        Run("frames 1");
        // The test expects the refill to be ORGANMULTI, the fourth dealt card, so the two middle
        // cards have gone to other spawners.
        Assert.Equal("ORGANMULTI", first.item.name);

        Run("hold D 20", "hold S 10", "frames 5", "hold LeftControl 1");
        Assert.Null(Find<MatchManager>().doctors[0].itemCatched);
        // Dropping the card at the trash sends it to the end of the deck.
        Assert.Equal("MEDICINEYELLOW", deck.deck[^1]);
    }

    [Fact]
    public void SpawnerStaysEmptyWhileTheDeckIs()
    {
        Arena();
        var deck = Find<Deck>();
        deck.deck.Clear();
        Spawner first = Spawners()[0];
        // GetItem empties the spawner while the deck is empty, so nothing can be drawn to replace
        // its card.
        first.GetItem();
        Run("frames 5");
        Assert.Null(first.item);
        Assert.Null(first.GetItem());
        // A single card put back is enough for the spawner to refill on the next frame.
        deck.Put("VIRUSRED");
        Run("frames 1");
        Assert.Equal("VIRUSRED", first.item.name);
    }

    [Fact]
    public void MatchCountsDownPausesAndEndsWhenAPlayersDocksAreAllHealthy()
    {
        // Players 2 and 3 become IA and the match lasts one minute.
        Run("ButttonPlay", "set type 2 1", "set type 3 1", "set time 1");
        var match = Arena(countdown: false);
        var gui = Find<GUIMatch>();
        Assert.Equal(("3", true), (gui.textMessageMessage.text, gui.message.activeSelf));
        Assert.Contains(GameSettings.playersName[2], GameSettings.aiNames);
        Run("hold W 60");
        // Holding W during the countdown must not move the doctor.
        Assert.Equal(-6f, match.doctors[0].transform.position.z);
        // These 121 frames plus the 60 held before make 181, the same count Arena waits by
        // default, so the countdown has just ended.
        Run("frames 121");
        Assert.Equal(("1", false, "0:59"), (gui.textMessageMessage.text, gui.message.activeSelf, gui.textTime.text));

        Run("hold W 10");
        Assert.True(match.doctors[0].transform.position.z > -4.5f);
        Run("hold Escape 1");
        Vector3 ia = match.doctors[2].transform.position;
        Run("frames 120");
        // While paused, timeScale is 0, so the clock and the IA doctor do not move.
        Assert.Equal((true, 0f, "0:59", ia), (gui.pause.activeSelf, Time.timeScale, gui.textTime.text, match.doctors[2].transform.position));
        Run("BotonContinue", "frames 60");
        // Sixty frames after Continue the clock goes down by one second.
        Assert.Equal((false, 1f, "0:58"), (gui.pause.activeSelf, Time.timeScale, gui.textTime.text));

        foreach (string organ in new[] { "ORGANRED", "ORGANGREEN", "ORGANBLUE", "ORGANYELLOW" })
            DockOf(1, Enum.Parse<GameSettings.ITEM_COLOR>(organ.Substring(5))).PutItem(Card(1, organ));
        Run("frames 1");
        // The winner is doctors[1], and the message counts players from 1.
        Assert.Equal((true, "Player 2 wins!"), (gui.gameOver.activeSelf, gui.textGameOverMessage.text));
        Assert.Equal(new[] { "defeat", "win", "defeat", "defeat" }, match.doctors.Select(d => d.anim.GetBool("win") ? "win" : d.anim.GetBool("defeat") ? "defeat" : ""));
        Run("hold W 30");
        // After the game is over, the keys no longer move the doctor.
        Assert.True(match.doctors[0].navAgent.isStopped);

        Run("ButtonMenu");
        // show counts players from 0, so this is the same doctor as "Player 3" in the match.
        Assert.Contains("player 2: name \"Player 3\", colour RED, type HUMAN [IA]", Run("show"));
    }

    [Fact]
    public void IaDoctorsPlayTheirCardsWithNoInput()
    {
        // With time 0 the match has no clock, so the clock text stays empty.
        Run("ButttonPlay", "set type 2 1", "set type 3 1", "set time 0");
        Arena(countdown: false);
        // These cards at the deck's front feed the spawners, and the two IA doctors must reach and
        // play them alone within 400 frames.
        Deal("ORGANRED", "VIRUSGREEN", "ORGANYELLOW", "ORGANGREEN", "ORGANBLUE", "ORGANGREEN", "ORGANBLUE");
        Run("frames 400");
        Assert.Equal((Dock.STATE.HEALTHY, Dock.STATE.HEALTHY), (DockOf(2, RED).state, DockOf(3, YELLOW).state));
        Assert.Equal("", Find<GUIMatch>().textTime.text);
    }

    [Fact]
    public void WhenTheClockRunsOutTheMostHealthyDocksWin()
    {
        Run("ButttonPlay", "set time 1");
        Arena();
        DockOf(2, RED).PutItem(Card(2, "ORGANRED"));
        // The 181 countdown frames are behind, and 3599 of the 3600 clock frames must still leave
        // the game running.
        Run("frames 3599");
        Assert.False(Find<GUIMatch>().gameOver.activeSelf);
        Run("frames 2");
        // Player 3 has the only healthy dock, so it wins when the clock runs out.
        Assert.Equal(("0:00", "Player 3 wins!"), (Find<GUIMatch>().textTime.text, Find<GUIMatch>().textGameOverMessage.text));
    }

    [Fact]
    public void CameraTurnsTowardTheDoctorsMeanPosition()
    {
        Arena();
        var camera = Find<CameraManager>();
        Run("hold D 30", "hold UpArrow 30");
        // Moving only two doctors is enough to shift the target toward positive x and z.
        Assert.True(camera.targetPoint.x > 0.5f && camera.targetPoint.z > 0.2f);
        Run("frames 120");
        // Sums the positions of all four doctors and divides by 4 to get the point the camera must
        // aim at.
        Vector3 mean = Find<MatchManager>().doctors.Aggregate(Vector3.zero, (sum, d) => sum + d.transform.position) / 4;
        Assert.True(Vector3.Distance(mean, camera.targetPoint) < 0.01f);
        Vector3 toTarget = (camera.targetPoint - camera.transform.position).normalized;
        Assert.True(Vector3.Distance(toTarget, camera.transform.forward) < 0.01f);
    }
}
