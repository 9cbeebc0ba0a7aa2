/*
 * Drives a coin through a short collect cycle: it waits in Prepare, pays out in Stay, then pauses
 * the coin in Over and settles at None. Prepare ends when its two-second timer runs out in update
 * or when a swipe or click box overlaps the coin's contact box. Both routes credit gold the same
 * way. Each transition does its work inside the status setter, so changes must go through status
 * rather than _status.
 */
using UnityEngine;
using EducationUI;
public class CoinLocus : Locus
{
    float _currentDelay;
    float _delay;
    CoinLocusStatus _status;
    CoinLocusStatus status
    {
        get
        {
            return _status;
        }
        set
        {
            // Setting the current status again is ignored, so a repeated Stay cannot credit gold
            // twice and an unchanged status does not restart the delay.
            if (_status == value) return;
            _status = value;
            _currentDelay = 0f;
            Coin coin = (Coin)unit;
            if (_status == CoinLocusStatus.Prepare)
            {
                _delay = 2f;
            }
            else if (_status == CoinLocusStatus.Stay)
            {
                // A zero delay makes Stay last a single frame: the next update adds dt, reaches 0
                // and moves on to Over.
                _delay = 0f;

                mainData.addGold(coin.coinCount, false, true);

                CoinShowNode showNode = CoinShowNode.CreateInstance();
                showNode.countLabel.text = string.Format("+{0}", coin.coinCount);
                mainNode.AddChild(showNode);
                showNode.xy = coin.node.xy;
                showNode.TweenFade(0, 1);
                // The floating +N label moves to y - 100 while fading, and it removes itself when
                // the move tween completes.
                showNode.TweenMoveY(showNode.y - 100, 1).OnComplete(() => {
                    showNode.RemoveFromParent();
                });
            }
            else if (_status == CoinLocusStatus.Over)
            {
                coin.pause();
                // Over passes straight through to None, where update no longer advances any timer.
                status = CoinLocusStatus.None;
            }
        }
    }
    public override void initialize(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
    }
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        status = CoinLocusStatus.Prepare;
    }
    public override void update(float dt)
    {
        base.update(dt);

        if (_status == CoinLocusStatus.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = CoinLocusStatus.Stay;
            }
        }
        else if (_status == CoinLocusStatus.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = CoinLocusStatus.Over;
            }
        }
    }
    public override void stop()
    {
        base.stop();
    }

    public override void resetElapsed(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        // If the coin is already in Prepare, the setter's equality check leaves the running delay
        // as it is.
        status = CoinLocusStatus.Prepare;
    }
    public override void swipeBegin(Rect box)
    {
        base.swipeBegin(box);
        checkContact(box);
    }
    public override void swipeMove(Rect box)
    {
        base.swipeMove(box);
        checkContact(box);
    }
    public override void swipeEnd(Rect box)
    {
        base.swipeEnd(box);
        checkContact(box);
    }
    public override void clickEnd(Rect box)
    {
        base.clickEnd(box);
        checkContact(box);
    }

    void checkContact(Rect box)
    {
        // Only a coin that is still waiting can be collected by touch; later contacts do nothing.
        if (_status != CoinLocusStatus.Prepare) return;
        if (!box.Overlaps(unit.contactBox)) return;

        status = CoinLocusStatus.Stay;
    }
}
