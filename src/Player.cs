using System;

// The logged-in player; the server identifies the player by playerId (the device's UDID).
public class Player
{
	public string playerId = Guid.NewGuid().ToString("N");
}
