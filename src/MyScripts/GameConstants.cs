/*
 * Static flags and an environment number shared across scenes; enviormentNo starts at 1.
 */
using UnityEngine;

public static class GameConstants {
	public static bool animalPicked;
	public static bool soomlaInit;
	public static int enviormentNo=1;
}
