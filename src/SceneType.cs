/*
 * Scene name constants; Game refers to the scene named EditScene.
 */
using UnityEngine;

// 场景类型
public class SceneType {
	public const string Start = "Start";
	public const string Main = "Main";
	public const string Game = "EditScene";
	public const string Loading = "Loading";
}
