/*
 * Sets this object's UILabel text once at start. If the battle ended alive on the user's target
 * floor, it shows a closing message for a target of 100 (which depends on easy mode) or 1000; any
 * other target leaves the text unchanged. Otherwise it shows a tip from the list.
 */
using UnityEngine;

public class LblTips : BehaviourBase {

	string[] list = {
		"ダンジョンで倒れ帰っても、拾ったアイテムは持ち帰れる。",
		"ダンジョンで倒れると、装備していたアイテムを失う。",
		"死亡した階層周辺を踏破すれば、ロストしたアイテムを回収できる。",
		"レベルは挑戦するごとに1に戻る。装備品によって強くなれ。",
		"合成する事で、アイテムをさらに強化する事ができる。",
		"合成に必要なジャンクは、アイテムを分解して入手できる。",
		"アイテムを誤って分解してしまわないよう、保護しよう。",
		"属性攻撃は、アーマーを無視してダメージを与えられる。",
		"シールドがあれば、攻撃を完全に防ぐ事がある。",
		"ヒールドロップを拾うと、即座にHPが回復する。",
		"トラップが出てしまうと、ダメージを受けてしまう。",
		"ボスモンスターは、それぞれ固有のアイテムをドロップする。",
		"毒を受けると、徐々にHPを失うだけでなく、回復が不能になる。",
		"恐怖を受けると、与えるダメージが減ってしまう。",
		"呪いを受けると、受けるダメージが増えてしまう。",
		"麻痺を受けると、行動速度が遅くなってしまう。",
		"盲目を受けると、攻撃の命中率が下がってしまう。",
		"拘束を受けると、攻撃の回避率が下がってしまう。",
		"状態異常は、状態異常耐性をつける事で防げる。",
		"HPだけでなく、スタミナが0になっても倒れてしまう。",
		"スタミナは攻撃ごとに減るが、敵を倒すごとに回復する。",
		"最大HPやスタミナ、レベルを減らしてくる敵もいる。",
		"アイテムが合成によって持てるパラメータは8種類までである。",
		"合成で新たに追加されるパラメータは、そのままの数値で追加される。",
		"合成で既に持っているパラメータは、素材によって強化される。",
		"合成によって既に持っているパラメータが減る事はない。",
	};
	// Use this for initialization
	void Start () {
		if(DungeonController.instance.battle.Floor == user.TargetFloorMax
			&& !DungeonController.instance.battle.uBattler.dead) {
			if(user.TargetFloorMax == 100) {
				if(user.EasyMode) {
					GetComponent<UILabel>().text = "次は、ハードモードでプレイしてみよう！";
				} else {
					GetComponent<UILabel>().text = "B1000への道のりが開かれました。";
				}
			} else if(user.TargetFloorMax == 1000) {
				GetComponent<UILabel>().text = "B100Sをここまで遊んでくれてありがとう！";
			}
		} else {
			// With 26 tips, challenges 1 to 25 show tips in list order, since the index is
			// ChallengeNum minus one.
			if(user.ChallengeNum < list.Length) {
				GetComponent<UILabel>().text = "Tips:"+list[user.ChallengeNum-1];
			} else {
				// From challenge 26 onward, any tip is picked at random, because the integer
				// Random.Range excludes its upper bound.
				GetComponent<UILabel>().text = "Tips:"+list[Random.Range(0, list.Length)];
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
