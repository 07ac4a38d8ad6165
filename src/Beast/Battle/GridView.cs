/*
 * Draws the board as pooled GameObjects and animates cell changes with DOTween. Init makes one
 * object per cell, stored in cellPlaces by cell id and placed at column times GRID_WIDTH and row
 * times GRID_HEIGHT. The state machines call Act with a state and cells, which routes to the move,
 * remove, produce or change handlers; each handler calls a wrapped completion action once per
 * cell, and the list overloads count their groups down before calling back. Removal plays
 * particles and sounds, recycles objects and raises kill, which GridMediator forwards to the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beast.MVC;
using DG.Tweening;
using Beast.Common;
using mg;
using Beast.Parttern;
using Beast.Unity;
using Beast.Audio;
using UnityEngine.Events;

namespace Beast.Battle{
	/// <summary>
	/// Carries the list of removed cells; RemoveCell raises it once all of those cells have
	/// finished fading.
	/// </summary>
	public class CellKillEvent : UnityEvent<List<MGCell>>{}

	public class GridView : View, IMGActor<MGState>{
		#region Components

		public Transform cellContainer;
		public GridInput input;

		public CellKillEvent kill;

		[Inject] public BattleAssetUtil assets{get;set;}

		#endregion

		#region Fields

		/// <summary>
		/// cellPlaces is indexed by cell cid and sized rows times columns in Init, so every cid
		/// must lie in that range.
		/// </summary>
		GameObject[] cellPlaces;
		Transform[] boxes;

		/// <summary>
		/// Durations are in seconds; PRODUCE_Y is how many rows above its slot a new cell starts
		/// before falling in.
		/// </summary>
		const float TIME_PRODUCE = 0.2f;
		const float TIME_SWAP = 0.2f;
		const float TIME_REMOVE = 0.15f;
		const float TIME_MOVE = 0.2f;
		const float TIME_COMBINE = 0.3f;
		const int CELL_CACHE_SIZE = 10;
		const int PRODUCE_Y = 2;
		/// <summary>
		/// With 1.02 spacing, the cell at row 2, column 3 sits at local (3.06, 2.04, 0).
		/// </summary>
		const float GRID_WIDTH = 1.02f;
		const float GRID_HEIGHT = 1.02f;
		const float CELL_VIEW_SCALE = 0.566f;

		#endregion

		/// <summary>
		/// Maps a cell value to the asset id of its disappear particle; GetParticle throws for any
		/// value missing here.
		/// </summary>
		Dictionary<int, string> disappearMap;

		public GridView(){
			kill = new CellKillEvent ();

			Dictionary<int,string> map = new Dictionary<int, string> ();
			map.Add (2 ,"bead_effect_disappear_001"); // 玉
			map.Add (4 ,"bead_effect_disappear_002");// 翠
			map.Add (8 ,"bead_effect_disappear_003");// 矾
			map.Add (16 ,"bead_effect_disappear_004");// 铜
			map.Add (32 ,"bead_effect_disappear_006");// 炸弹
			map.Add (64 ,"bead_effect_disappear_005");// TNT
			map.Add (128 ,"bead_effect_disappear_007");// 大炮
			map.Add (256 ,"bead_effect_disappear_002");
			map.Add (512 ,"bead_effect_disappear_003");
			map.Add (1024 ,"bead_effect_disappear_004");
			disappearMap = map;
		}

		#region MonoBehaviours

		protected override void Awake ()
		{
			base.Awake ();
		}

		#endregion
		/// <summary>
		/// A cid appearing twice in cells throws before anything is drawn; an empty list invokes
		/// the callback at once, and states with no case here draw nothing and do not invoke the
		/// callback.
		/// </summary>
		public void Act (MGState state, List<MGCell> cells,Action callback = null, MGCell head = null)
		{
			List<int> cellId = new List<int>();
			for(int i = 0,j = cells.Count;i < j;i++){
				if(cellId.Contains(cells[i].cid)){
					throw new Exception("There Is a Big Problem");
				}else{
					cellId.Add(cells[i].cid);
				}
			}
			if(cells.IsEmpty()){
				if (callback != null) {
					callback.Invoke ();
				}
				return;
			}

			switch(state){
			case MGState.Swap:
			case MGState.Move:
			case MGState.Align:
				MoveCell(cells,callback);
				break;
			case MGState.Kill:
				RemoveCell(cells,callback,head);
				break;
			case MGState.Produce:
				ProduceCell(cells,callback);
				break;
			case MGState.Combine:
			case MGState.Transfrom:
				ChangeCell(cells,callback);
				break;
			}
		}

		public void Act (MGState state, List<List<MGCell>> cells2, Action callback = null)
		{
			if(cells2.IsEmpty()){
				if (callback != null) {
					callback.Invoke ();
				}
				return;
			}
			int count = cells2.Count;
			// Calls back only when every group has reported; with three groups, the third report
			// fires the callback.
			Action repeatCallback = ()=>{
				count--;
				if(count == 0 && callback != null){
					callback.Invoke();
				}
			};
			foreach (var cells in cells2) {
				Act (state, cells,repeatCallback,null);
			}
		}

		/// <summary>
		/// bombs[i] becomes the head of group i, so a non-empty bombs list must have at least as
		/// many entries as cells2.
		/// </summary>
		public void Act(MGState state,List<List<MGCell>> cells2,List<MGCell> bombs,Action callback = null){
			if (cells2.IsEmpty ()) {
				if (callback != null) {
					callback.Invoke ();
				}
				return;
			}

			if (bombs.IsEmpty ()) {
				Act (state,cells2,callback);
				return;
			}
			int count = cells2.Count;
			Action repeatCallback = ()=>{
				count--;
				if(count == 0 && callback != null){
					callback.Invoke();
				}
			};
			for (int i = 0; i < cells2.Count; i++) {
				Act (state, cells2[i],repeatCallback,bombs[i]);
			}

		}

		void MoveCell(List<MGCell> cells,Action onComplete){
			var call = TweenUtil.RepeatCallbackWrapper(
				onComplete,
				cells.Count
			);
			cells.ForEach(x=>{
				var place = cellPlaces[x.cid];
				if(place){
					// Finishing any running tween first makes the new move start from that tween's
					// end position; a missing object still calls call so the completion count
					// stays balanced.
					place.transform.DOComplete(true);
					place.transform.DOLocalMove(new Vector3(x.col * GRID_WIDTH,x.row * GRID_HEIGHT,0f),TIME_MOVE,false)
						.OnComplete(call);
				}else{
					Debug.LogWarning("MoveCell.Error.There should not be empty.");
					call();
				}
			});
		}

		/// <summary>
		/// Replaces the cell's object with a new one for its current value; call runs at once,
		/// without waiting for the shake to end.
		/// </summary>
		void ChangeCell(List<MGCell> cells,Action onComplete){
			var call = TweenUtil.RepeatCallbackWrapper(
				onComplete,
				cells.Count
			);
			cells.ForEach((x)=>{
				var place = cellPlaces[x.cid];
				if(place){
					place.transform.DOComplete(true);
					RecycleGo(place);
				}
				var go = GetCell(x.value);
				if(go){
					cellPlaces[x.cid] = go;
					go.name = x.cid.ToString();
					go.transform.SetParent(cellContainer);
					go.SetActive(true);
					go.transform.localPosition = new Vector3(x.col * GRID_WIDTH,x.row * GRID_HEIGHT,0f);
					go.transform.DOShakeScale(TIME_COMBINE,TIME_COMBINE,8,60f,true);
					call();
				}else{
					Debug.LogWarning("ProduceCell.Error.NO.GameObject");
					call();
				}
			});
		}

		void ProduceCell(List<MGCell> cells,Action onComplete){
			var call = TweenUtil.RepeatCallbackWrapper(
				onComplete,
				cells.Count
			);
			cells.ForEach((x)=>{
				var place = cellPlaces[x.cid];
				if(place){
					place.transform.DOComplete(true);
					// 针对已经存在 进行操作
					RecycleGo(place);
					Debug.LogWarning("ProduceCell.Error.There should be empty, but not.");
				}
				var go = GetCell(x.value);
				if(go){
					cellPlaces[x.cid] = go;
					go.name = x.cid.ToString();
					go.transform.SetParent(cellContainer);
					// Starts the object PRODUCE_Y rows above its slot; row 0 starts at y 2.04 and
					// falls to 0 over 0.2 seconds.
					go.transform.localPosition = new Vector3(x.col * GRID_WIDTH,(x.row + PRODUCE_Y) * GRID_HEIGHT,0f);
					go.SetActive(true);
					go.transform.DOLocalMoveY(x.row * GRID_HEIGHT,TIME_PRODUCE,false)
						.OnComplete(call);
				}else{
					Debug.LogWarning("ProduceCell.Error.NO.GameObject");
					call();
				}
			});
		}

		GameObject GetGo(string id){
			var go = assets.Create (id);
			// Only objects without a parent are placed under cellContainer.
			if (go && go.transform.parent == null) {
				go.transform.SetParent(cellContainer);
			}
			return go;
		}

		void RecycleGo(GameObject go){
			go.SetActive (false);
			assets.Recycle (go);
		}

		GameObject GetCell(int value){
			// The cell value's decimal text is used as the asset id.
			var go = GetGo (value.ToString());
			if(go){
				go.transform.localScale = new Vector3(CELL_VIEW_SCALE,CELL_VIEW_SCALE,1f);
			}
			return go;
		}

		GameObject GetParticle(int value){
			var go = GetGo (disappearMap[value]);
			if(go){
				go.transform.localScale = Vector3.one;
			}
			return go;
		}

		public void Init (IMGGrid grid)
		{
			int rows = grid.rows;
			int cols = grid.cols;
			int size = grid.rows * grid.cols;
			boxes = new Transform[size];
			cellPlaces = new GameObject[size];
			for (int i = 0; i < rows; i++) {
				for (int j = 0; j < cols; j++) {
					MGCell cell = grid.Get (i, j);
					// Unlike ProduceCell, the result of GetCell is not checked here, so every
					// value on the starting board needs an asset.
					GameObject go = GetCell (cell.value);
					go.SetActive (true);
					go.transform.localPosition = new Vector3 (cell.col * GRID_WIDTH, cell.row * GRID_HEIGHT, 0f);
					go.name = cell.cid.ToString ();
					cellPlaces [cell.cid] = go;
				}
			}
		}

		public void RemoveCell(List<MGCell> cells,Action onComplete,MGCell head = null)
		{
			Action specailParticle = SpecailParticlePlayer (head, cells);
			// Once every cell has called back, kill is raised, then onComplete runs, then the
			// cannon beams are recycled.
			var call = TweenUtil.RepeatCallbackWrapper (() => {
				kill.Invoke (cells);
				if (onComplete != null) {
					onComplete.Invoke ();
				}
				specailParticle.Invoke ();

			}, cells.Count);
			cells.ForEach (x => {
				var go = cellPlaces [x.cid];
				if (go) {
					go.transform.DOComplete (true);
					cellPlaces [x.cid] = null;
					var pgo = GetParticle (x.value);
					pgo.SetActive (true);
					var particle = pgo.GetComponent<ParticleSystem> ();
					// z of -1 puts the particle in front of the cells.
					pgo.transform.localPosition = new Vector3 (x.col * GRID_WIDTH, x.row * GRID_HEIGHT, -1f);
					particle.Play ();
					var sprite = go.GetComponent<SpriteRenderer> ();
					sprite.DOColor (new Color (1f, 1f, 1f, 0f), 0.4f)
						.OnComplete (() => {
						// Alpha is restored before recycling so the pooled object shows opaque
						// when reused.
						sprite.color = new Color (1f, 1f, 1f, 1f);
						RecycleGo (go);
						particle.Stop(true);
						RecycleGo (pgo);
						call.Invoke ();
					});
					if(x.value == MGLogic.BOMB){
						MonoSingleton<AudioManager>.Instance.Sfx.Play("Audios\\UseBomb");
					}else if(x.value == MGLogic.TNT){
						MonoSingleton<AudioManager>.Instance.Sfx.Play("Audios\\UseTNT");
					}else if(x.value == MGLogic.CANNON){
						MonoSingleton<AudioManager>.Instance.Sfx.Play("Audios\\UseCannon");
					}
				} else {
					Debug.LogWarning ("RemoveCell.Error.GameObject Not Found.");
					call.Invoke ();
				}

			});

			// ComboOne plays once per RemoveCell call, whatever the number of cells.
			MonoSingleton<AudioManager>.Instance.Sfx.Play ("Audios\\ComboOne");
		}

		bool HasSpecailParticle(MGCell cell){
			return cell.value == MGLogic.CANNON;
		}

		/// <summary>
		/// For a cannon head, draws one beam from the head to each other cell: centered at their
		/// midpoint, stretched by distance times 0.2, turned by atan(drow/dcol). Head at row 0,
		/// column 0 and target at row 3, column 4 give center (2.04, 1.53), length 1.0 and about
		/// 36.9 degrees; a vertical target gives 90 degrees. The returned action recycles the
		/// beams, and any other head gets an empty action.
		/// </summary>
		Action SpecailParticlePlayer(MGCell head,List<MGCell>cells){
			if (head != null && head.value == MGLogic.CANNON) {
				float n = 0.2f;
				var ecells = cells.FindAll (x => x.cid != head.cid);
				List<GameObject> gos = new List<GameObject>();
				foreach (var target in ecells) {
					// Get Particle
					var go = GetParticle(MGLogic.CANNON);
					var particle = go.GetComponent<ParticleSystem> ();
					go.transform.localScale = Vector3.one;
					go.SetActive(true);
					particle.Play();
					gos.Add(go);
					float dcol = target.col - head.col;
					float drow = target.row - head.row;
					float localx = GRID_WIDTH * (head.col + target.col) / 2;
					float localy = GRID_HEIGHT * (head.row + target.row) / 2;


					float localAbsX = dcol*n*GRID_WIDTH;
					float localAbsY = drow*n*GRID_WIDTH;

					go.name = string.Format("({0},{1})({2},{3})",head.col,head.row,target.col,target.row);
					float alpha = 0f;

					if(drow == 0){
						alpha = 0f;
					}else{
						alpha = Mathf.Atan(drow/dcol);
					}
					float length = ((float)Math.Sqrt(dcol*dcol+drow*drow))*n;
					go.transform.localScale = new Vector3 (length, 1, 1);
					go.transform.localPosition = new Vector3 (localx, localy, -1f);
					go.transform.localRotation = new Quaternion (0f, 0f, 0f, 0f);
					go.transform.Rotate (new Vector3 (0, 0, 1), Mathf.Rad2Deg * alpha);
				}

				return ()=>{
					gos.ForEach(x=>RecycleGo(x));
				};

			}
			return ()=>{};
		}
	}
}
