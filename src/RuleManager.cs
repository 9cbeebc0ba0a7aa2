using System.Collections.Generic;

/// <summary>
/// Holds the rules of the main scene and drives them from the game status: Start starts the game
/// for every rule, Progress updates them each frame, Stop and Over stop the game.
/// </summary>
public class RuleManager
{
    private readonly List<Rule> _rules = new List<Rule>();
    private GameStatus _status = GameStatus.None;
    private bool _gameStarted;

    public EducationUI.EducationNode mainNode { get; set; }

    public void addRule(Rule rule)
    {
        rule.ruleMgr = this;
        _rules.Add(rule);
        rule.start();
        // A rule added while the game runs joins it at once.
        if (_gameStarted)
        {
            rule.startGame();
        }
    }

    public void updateStatus(GameStatus status)
    {
        _status = status;
        if (status == GameStatus.Start && !_gameStarted)
        {
            _gameStarted = true;
            foreach (Rule rule in _rules.ToArray())
            {
                rule.startGame();
            }
        }
        else if ((status == GameStatus.Stop || status == GameStatus.Over) && _gameStarted)
        {
            stopGame();
        }
    }

    private void stopGame()
    {
        _gameStarted = false;
        foreach (Rule rule in _rules.ToArray())
        {
            rule.stopGame();
        }
    }

    public void update(float dt)
    {
        if (_status != GameStatus.Progress)
        {
            return;
        }
        foreach (Rule rule in _rules.ToArray())
        {
            rule.progressUpdate(dt);
        }
    }

    public void stop()
    {
        if (_gameStarted)
        {
            stopGame();
        }
        foreach (Rule rule in _rules.ToArray())
        {
            rule.stop();
        }
        _rules.Clear();
    }
}
