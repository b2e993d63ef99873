/*
 * Holds one static, globally shared EventHandler field for game-over notification.
 */
using System;

public class GameEvent
{
    public static EventHandler OnGameOver;
}
