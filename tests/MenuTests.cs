/*
 * Drives the main menu, save and load, game over, options, reward videos and the pause menu
 * through Play, which sends player commands to a GameHost and reads back the screen text. Each
 * test makes a fresh Play with its own seed and temporary data folder. Tests that check
 * persistence pass the first game's DataDir to a second Play, so it reads the files the first one
 * wrote. Ad results are steered with Advertisement.SetReadyForTest and counted in Engine.Log. Game
 * state is read or set directly on singletons such as GameLogic.instance and
 * AIController.instance.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Builds the save file's full path from the data folder Play sets and the save name, so a test
    /// can check whether the save exists on disk.
    /// </summary>
    static string SavePath()
    {
        return Application.persistentDataPath + SaveLoad.saveName;
    }

    [Fact]
    public void MainMenuSlidersSetTheNewGame()
    {
        // The sliders are moved on the main menu before the game starts, and their value labels
        // are checked before Start to show that they follow the slider.
        Play play = new Play(2).Do("slide StartWorkers 35", "slide StartCHD 200", "slide StartProtein 60", "slide StartMaterial 3", "slide StartAI 3");
        Assert.Equal("35", play.Text("StartWorkersValue"));
        Assert.Equal("3", play.Text("StartAIValue"));
        play.Start().NextTurns(1);
        GameLogic gl = GameLogic.instance;
        // The start CHD is expected to be 150 although the slider was moved to 200; the other four
        // values match what was set.
        Assert.Equal(new[] { 35, 150, 60, 3, 3 }, new[] { gl.workerStartValue, gl.chdStartValue, gl.protStartValue, gl.materialStartValue, gl.aiStartValue });
        // The material slider sets the current stock as well as the start value.
        Assert.Equal(3, gl.ConstructionMaterial);
        Assert.Equal(3, AIController.instance.ActiveAIs.Count);
        // The first storage change is measured against the chosen start food.
        Assert.Contains((gl.FoodCarbon - 150) + " CHD", play.Text("StorageText"));
    }

    [Fact]
    public void StartAIAtZeroMeansNoRivals()
    {
        // With the rival count at zero, no AI is created and no map tile carries a nest state,
        // hidden or revealed.
        new Play(2).Do("slide StartAI 0").Start().NextTurns(2);
        Assert.Empty(AIController.instance.ActiveAIs);
        Assert.DoesNotContain(GridBuilder.instance.cellList, c => c.GetComponent<Tile>().tileState == TileState.AINest || c.GetComponent<Tile>().tileState == TileState.AINestrevealed);
    }

    [Fact]
    public void SaveHoldsRoomsEggsRivalsAndAntsOnTheMap()
    {
        Play play = new Play(5);
        // Load is locked in a fresh data folder, where no save exists yet.
        Assert.Contains("[Load: Load (locked)]", play.Screen);
        // Builds a cemetery and a maintenance room, passes two turns, lays eggs and sends workers
        // to explore tile 14 8, so the save holds rooms, eggs and ants out on the map.
        play.Do("slide StartMaterial 20", "slide StartWorkers 40").Start()
            .Do("click Build", "cell 5 4", "click BuildCemetery", "cell 5 3", "click BuildMaintenance", "click BuildDone", "click NextTurn", "click NextTurn")
            .Do("click LayEggs", "click ToMap", "tile 14 8", "click ExploreWorkers");
        // A rival harvest site with workers on it is revealed, so its spawned map ants are part of
        // the saved state.
        Tile site = GridBuilder.instance.cellList.Select(c => c.GetComponent<Tile>()).First(t => t.AIHarvest && t.AIWorkersOnTile > 0);
        site.DiscoverTile(1);
        play.Do("key escape", "click EscSave");
        GameLogic gl = GameLogic.instance;
        // Snapshots workers, eggs, turn, each rival's name and position, and the sorted distinct
        // room types, for comparison after loading.
        int workers = gl.WorkerAnts, eggs = gl.eggLine.Count, turn = gl.turn;
        string[] rivals = AIController.instance.ActiveAIs.Select(a => a.AiName + a.x + "," + a.y).ToArray();
        int[] rooms = BuildingGridLogic.buildGridLogic.MBs.Select(m => (int)m.roomType).Distinct().OrderBy(t => t).ToArray();
        // At least one room is still under construction when the game is saved; a later turn
        // finishes it.
        Assert.Contains(BuildLogic.buildLogic.roomsWithCounter, r => r.turnsUntilFinished > 0);

        // A second game on the same data folder loads the save. Its different seed means that
        // matching values come from the file, not from a repeated random start.
        Play again = new Play(6, play.DataDir).Do("click Load", "click TutorialOk");
        gl = GameLogic.instance;
        Assert.Equal(workers, gl.WorkerAnts);
        Assert.Equal(eggs, gl.eggLine.Count);
        Assert.Equal(turn, gl.turn);
        Assert.Equal(rivals, AIController.instance.ActiveAIs.Select(a => a.AiName + a.x + "," + a.y).ToArray());
        Assert.Equal(rooms, BuildingGridLogic.buildGridLogic.MBs.Select(m => (int)m.roomType).Distinct().OrderBy(t => t).ToArray());
        // The explore order on tile 14 8 survives the load.
        Assert.Equal(TileState.Discovering, again.Tile("14 8").tileState);

        // The discovered rival site's ants are spawned once.
        site = again.Tile(site.name);
        Assert.Equal(TileState.HasEnemy, site.tileState);
        // Counts the active map ants before the site's ants are killed.
        int ants = Play.With<MapMovement>().Count;
        site.GetComponent<MapSpawner>().KillAnts();
        // Destroyed objects leave Engine.Objects only once the queue is flushed, so the count can
        // drop.
        Engine.FlushDestroyQueue();
        Assert.True(Play.With<MapMovement>().Count < ants);
        // Assigning the worker count to itself runs its setter, which spawns the ants again. The
        // count returns to its first value and not above it, so the ants are not doubled.
        site.AIWorkersOnTile = site.AIWorkersOnTile;
        Assert.Equal(ants, Play.With<MapMovement>().Count);

        // The explorers saved on the map come home and the room under construction is finished.
        again.Do("click ToMap").NextTurns(1);
        // The explored tile no longer has explorers on it.
        Assert.NotEqual(TileState.Discovering, again.Tile("14 8").tileState);
        Assert.Equal(0, again.Tile("14 8").WorkersOnTile);
        Assert.Contains(BuildingGridLogic.buildGridLogic.MBs, m => m.roomType == RoomType.maintenance);
        Assert.Equal("Construction: A new room was built", again.Text("BuildingText"));
        // Workers end 15 above the snapshot, counting the explorers who came home.
        Assert.Equal(workers + 15, gl.WorkerAnts);
    }

    [Fact]
    public void GameOverDeletesTheSaveAndKeepsTheScore()
    {
        // Saves after one turn with eggs laid, so a save file exists before the game is lost.
        Play play = new Play(7).Start().Do("click LayEggs").NextTurns(1).Do("click Save");
        int score = GameLogic.instance.Score;
        // Killing all ants and then the queen ends the game.
        play.Do("click KillAnts", "click KillQueen");
        Assert.StartsWith("The Queen suddenly died /  after 0 years", play.Text("GameOverCause"));
        Assert.Equal(score + " / New Highscore!", play.Text("GameOverScore"));
        // Game over removes the save file.
        Assert.False(File.Exists(SavePath()));
        // Shown again for a lower score, the screen adds no old entries to the list.
        GameLogic.instance.Score = 0;
        // Hiding and showing the game-over screen again runs its show logic a second time, now
        // with the score at 0.
        GUILink.guiLink.gameOverScreen.SetActive(false);
        GUILink.guiLink.gameOverScreen.SetActive(true);
        play.Do("click GameOverRestart", "click HighScores");
        // Load is locked because game over deleted the save.
        Assert.Contains("[Load: Load (locked)]", play.Screen);
        // Only the first score is listed; showing the screen a second time left slot 2 empty.
        Assert.Equal("1: " + score + " Points", play.Text("Score1"));
        Assert.Equal("2: empty", play.Text("Score2"));

        // A lower score is listed second and is no new high score.
        play.Do("click HighScoresBack").Start().Do("click KillAnts", "click KillQueen");
        // The zero score is shown without the new-highscore suffix.
        Assert.Equal("0", play.Text("GameOverScore"));
        play.Do("click GameOverRestart", "click HighScores");
        Assert.Equal("2: empty", play.Text("Score2"));
    }

    [Fact]
    public void GameOverNamesItsCause()
    {
        // Entry i is the cause forced by the i-th branch in the loop below.
        string[] causes = { "The Queen starved", "The nest colapsed", "The Queen died of /  loneliness" };
        for (int cause = 0; cause < 3; cause++)
        {
            // Each cause gets a new Play, so every game starts from the same seeded state.
            Play play = new Play(8).Start();
            GameLogic gl = GameLogic.instance;
            // Each branch forces one losing condition: no carbon food, nest health 1, or no
            // workers. One turn later the game-over screen names that cause.
            if (cause == 0) gl.FoodCarbon = 0;
            if (cause == 1) gl.NestHealth = 1;
            if (cause == 2) gl.WorkerAnts = 0;
            play.NextTurns(1);
            Assert.StartsWith(causes[cause], play.Text("GameOverCause"));
            Assert.NotEmpty(play.Text("GameOverHint"));
        }
    }

    [Fact]
    public void OptionsAreKeptAndAppliedAtStart()
    {
        // Options are set on the main menu and checked again after a second Play reads the same
        // data folder.
        Play play = new Play().Do("click Options", "slide VolumeBackground 0.3", "slide VolumeInterface 0.6", "click QualityLow", "click OptionsBack");
        // Low quality is level 0 and takes effect at once.
        Assert.Equal(0, QualitySettings.GetQualityLevel());

        Play again = new Play(1, play.DataDir);
        GameLogic gl = GameLogic.instance;
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        // The background volume drives both background audio sources, and the interface volume
        // drives the three interface sources.
        Assert.Equal(new[] { 0.3f, 0.3f, 0.6f, 0.6f, 0.6f }, new[] { gl.bg_nest.volume, gl.bg_map.volume, gl.interF.volume, gl.interFDeathBell.volume, gl.antsdied.volume });
        again.Do("click Options");
        Assert.Contains("<VolumeBackground = 0.3>", again.Screen);
        // The chosen quality is shown locked, while the other choice stays clickable.
        Assert.Contains("[QualityLow: Simple (locked)]", again.Screen);
        Assert.Contains("[QualityHigh: Good]", again.Screen);
    }

    [Fact]
    public void RewardScreenCountsDownAndCannotReachTheServer()
    {
        Play play = new Play().Start();
        // The reward button is hidden at the start of the game and appears after two turns.
        Assert.False(play.Shows("AdMenu"));
        play.NextTurns(2).Do("click AdMenu");
        // Both rewards start locked with a 22-turn countdown, while the no-ads video can be
        // watched at once.
        Assert.Contains("[WatchAnts: Ready in 22 turns (locked)]", play.Screen);
        Assert.Contains("[WatchCHD: Ready in 22 turns (locked)]", play.Screen);
        Assert.Contains("[WatchNoAds: Watch]", play.Screen);
        play.Do("click WatchNoAds");
        // With no ad marked ready, watching reports that the server cannot be reached.
        Assert.Equal("Can't reach server", play.Text("AdResult"));
    }

    [Fact]
    public void RewardedVideosPayOnlyWhenFinished()
    {
        Play play = new Play().Start().NextTurns(1);
        GameLogic gl = GameLogic.instance;
        // Both reward counters are zeroed so their buttons unlock.
        gl.getAntsCounter = gl.getCHDCounter = 0;
        int workers = gl.WorkerAnts, carbon = gl.FoodCarbon;
        play.Do("click AdMenu");
        // Each SetReadyForTest call sets the result that the next video returns.
        Advertisement.SetReadyForTest(true, ShowResult.Skipped);
        play.Do("click WatchCHD");
        Assert.Equal("The video was skipped before reaching the end.", play.Text("AdResult"));
        Advertisement.SetReadyForTest(true, ShowResult.Failed);
        play.Do("click WatchCHD");
        Assert.Equal("The video failed to be shown.", play.Text("AdResult"));
        // Skipped and failed videos leave the food unchanged.
        Assert.Equal(carbon, gl.FoodCarbon);
        Advertisement.SetReadyForTest(true, ShowResult.Finished);
        play.Do("click WatchAnts");
        Assert.Equal("Success!", play.Text("AdResult"));
        // A finished ants video gives 5 workers and no score, restarts its counter at 24 turns and
        // locks its button.
        Assert.Equal(workers + 5, gl.WorkerAnts);
        Assert.Equal(0, gl.Score);
        Assert.Equal(24, gl.getAntsCounter);
        Assert.False(Ads.adInstance.getAntsButton.interactable);
    }

    [Fact]
    public void InterstitialPlaysOnlyWhenReadyAfterThreeMinutesOfPlay()
    {
        // The 200 seconds spent on the main menu do not count, so the first turn of the game shows
        // no ad.
        Play play = new Play().Do("wait 200").Start();
        Advertisement.SetReadyForTest(true, ShowResult.Finished);
        play.NextTurns(1);
        Assert.DoesNotContain("Advertisement shown", Engine.Log);
        play.Do("wait 180").NextTurns(1);
        // After 180 seconds of play, the next turn shows exactly one ad, together with its
        // tutorial text.
        Assert.Equal(1, Engine.Log.Count(l => l == "Advertisement shown"));
        Assert.Equal("An ad was shown. Ads keep the game free; the reward screen lets you turn them off.", play.Text("TutorialText"));
        play.Do("click TutorialOk", "wait 180").NextTurns(1);
        // Another 180 seconds bring a second ad.
        Assert.Equal(2, Engine.Log.Count(l => l == "Advertisement shown"));

        // A finished no-ads video stops them.
        play.Do("click AdMenu", "click WatchNoAds", "click RewardClose", "wait 180").NextTurns(1);
        // After the no-ads video, 180 more seconds pass without a third ad, and the counter read
        // here is 20.
        Assert.Equal(2, Engine.Log.Count(l => l == "Advertisement shown"));
        Assert.Equal(20, GameLogic.instance.getProtCounter);
    }

    [Fact]
    public void MenusQuitRestartFollowAndExplorePicture()
    {
        Play play = new Play().Do("click Follow");
        // Follow opens exactly one URL through the engine.
        Assert.Equal(new[] { "twitter://user?user_id=1234567890" }, Engine.OpenedUrls);
        play.Start().Do("click ToMap", "tile 14 8");
        Assert.True(play.Shows("ExplorePicture"));
        EventImageHandler picture = GameHost.FindActive<EventImageHandler>("ExplorePicture");
        // Clicking an unexplored tile shows a picture taken from the map image set, along with its
        // text.
        Assert.Contains(picture.currentImage.sprite, picture.mapImages);
        Assert.NotEmpty(play.Text("PictureText"));
        // Cancelling the explore popup and restarting from the escape menu returns to the main
        // menu with the game canvas hidden.
        play.Do("click ExploreCancel", "key escape", "click EscRestart");
        Assert.True(play.Shows("MainMenu"));
        Assert.False(play.Shows("GameCanvas"));
        play.Start().Do("key escape", "click EscQuit");
        // Quit works both from the escape menu during a game and from the main menu.
        Assert.True(play.Host.Quit);
        Assert.True(new Play().Do("click Quit").Host.Quit);
    }
}
