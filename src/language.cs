/*
 * Builds every menu text as a property that chooses between a Russian and an English string by
 * Quality_Control.lang each time it is read. A change of lang therefore shows in the next read,
 * with nothing cached or reloaded.
 */
using UnityEngine;

/// <summary>
/// Menu texts, in Russian when Quality_Control.lang is 0 and in English otherwise, as the start
/// screen chose from the system language.
/// </summary>
public class language : MonoBehaviour {

	public static string quit { get { return Text("Выход", "Quit"); } }
	public static string resume { get { return Text("Продолжить", "Resume"); } }
	public static string rematch { get { return Text("Реванш", "Rematch"); } }
	public static string gamemenu { get { return Text("Меню", "Game menu"); } }
	public static string next { get { return Text("Далее", "Next"); } }
	/// <summary>
	/// score and fightsnum end in a space, so text appended to them reads as "Score: " followed by
	/// that text.
	/// </summary>
	public static string score { get { return Text("Счёт: ", "Score: "); } }
	public static string yes { get { return Text("Да", "Yes"); } }
	public static string cancel { get { return Text("Нет", "No"); } }
	public static string survival { get { return Text("Выживание", "Survival"); } }
	public static string fightsnum { get { return Text("Боёв: ", "Fights: "); } }
	public static string chooseUprav { get { return Text("Выберите управление", "Choose the controls"); } }
	public static string UpravnastrVstup { get { return Text("Управление можно сменить в настройках", "The controls can be changed in the settings"); } }
	public static string DoWantToTutorial { get { return Text("Хотите пройти обучение?", "Do you want to take the tutorial?"); } }
	public static string WaitOtherPlayer { get { return Text("Ожидание другого игрока...", "Waiting for the other player..."); } }
	public static string WaitOtherPlayerSolution { get { return Text("Ожидание решения другого игрока...", "Waiting for the other player's choice..."); } }
	public static string OnConnectionTrubble { get { return Text("Соединение потеряно", "Connection lost"); } }

	/// <summary>
	/// Only lang 0 gives Russian: 1, 2 or -1 all read as English, and for lang 0 quit reads
	/// "Выход".
	/// </summary>
	static string Text(string ru, string en)
	{
		return Quality_Control.lang == 0 ? ru : en;
	}
}
