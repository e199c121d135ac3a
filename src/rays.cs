/*
 * Runs a timed code-breaking round. Start shuffles nine number objects and moves the first four
 * onto the pos slots, then OnStart counts down and sets a 90-second deadline that Update shows and
 * checks. A click casts rays from the code and player slot points; donotrepeat rejects guesses
 * with repeated tags or unfilled star slots, and cowsandbulls counts right-place and wrong-place
 * tag matches. isWinner counts a defused bomb on four right and then ends the game at 20 bombs or
 * zero kits, or resets and reshuffles for the next round. While the static wrong flag or levelfin
 * is set, the timer is paused.
 */
using UnityEngine;
using System.Collections;

public class rays : MonoBehaviour {
	public TextMesh timber;
	float initialTime;
	int restSeconds;
	int roundedRestSeconds;
	int seconds;
	int minutes;
	
	int textTime = 160;
	/// <summary>
	/// True while no ticking coroutine is running; Update only starts a new one while it is true,
	/// so each blip pair finishes before the next starts.
	/// </summary>
	bool call=true;
	/// <summary>
	/// Seconds between blips: 1 at round start, then 0.5 and 0.3 as time runs low.
	/// </summary>
	float waittime=1;
	public GameObject bdsound;
	public GameObject blip1;
	public GameObject blip2;
	public GameObject blocker;
	bool finished;
	public Transform originalposition;

	public TextMesh gre;
	public TextMesh red;
	
	public Transform[] pos;
	public GameObject[] numbers;
	
	public Transform[] spawn;
	public GameObject stars; 
	
	public Transform[] code;
	public Transform[] playercode;
	/// <summary>
	/// hits holds the four code-point ray results and hits2 the four player-slot ones; only their
	/// collider tags and names are compared.
	/// </summary>
	public RaycastHit[] hits= new RaycastHit[4];
	public RaycastHit[] hits2= new RaycastHit[4];
	private Vector3 fwd = new Vector3(0, 0, 1);
	int green=0;
	int yellow=0;
	
	public TextMesh diffusekits;
	public TextMesh bombnumbers;
	public GameObject bd;
	public GameObject timesup;
	public GameObject dknomore;
	public GameObject repeat;
	
	/// <summary>
	/// Static, so kit and bomb counts outlive scene reloads; restart sets them back to 200 and 0.
	/// </summary>
	public static int diffusekit=200;
	static int tempdiffuse ;
	public static int bombnumber=0;
	
	bool levelfin;
	bool once=true;
	
	public GameObject restart;
	public TextMesh wait;
	public TextMesh bombdiffused;
	
	public GameObject mm;
	public GameObject game;

	public GameObject GameOver;
	public GameObject classic;
	public GameObject tictoc;
	public GameObject instruc;
	public GameObject white;
	
	/// <summary>
	/// While true, Update does not count down; it is set during countdowns and after any loss.
	/// </summary>
	public static bool wrong;
	
	void Awake(){
		bd.SetActive(false);
		timesup.SetActive(false);
		repeat.SetActive(false);
		dknomore.SetActive(false);
		GameOver.SetActive(false);
		// Once any bomb has been defused, the menu and instruction objects start hidden.
		if(bombnumber>0){
			white.SetActive(false);
		 classic.SetActive(false);
		 tictoc.SetActive(false);
			instruc.SetActive(false);
			mm.SetActive(false);
		}
	}

	void Start () {
		once=true;
		wrong=true;
		// The collider stays off until OnStart's countdown turns it on.
		collider.enabled=false;
		wait.text=string.Empty ;
		bombdiffused.text=string.Empty;
		StartCoroutine(OnStart());
		
		shuffle(numbers);
		// Provisional deadline; OnStart overwrites it with Time.time + 90 when its 2.8 s countdown
		// ends.
		endtime=Time.time +90;
		diffusekits.text= string.Empty +diffusekit;
		bombnumbers.text= string.Empty + bombnumber+ "/20";
		timeLeft=0;
	
	}
	public static float endtime=90;
	public static float timeLeft;
	public GameObject finaltick ;
	public GameObject explosion ;
	void Update () {
		if(!levelfin&&!wrong){
			// Rounds the remaining seconds; endtime 100.0 at Time.time 12.6 gives 87.4, shown as
			// 87.
			timeLeft=  System.Convert.ToInt32(endtime-Time.time);
			timber.text= string.Empty + timeLeft;
		// Below one second the game is lost, and setting wrong keeps this block from running
		// again.
		if(timeLeft<1){
				collider.enabled=true;
				explosion.audio .Play();
				GameOver.SetActive(true);
				timesup.SetActive(true);
				restart.SetActive(true);
				white.SetActive(true);
				wrong=true;
				
			}

			
		if(call){
		StartCoroutine(ticking());
		}
		// From 16 to 40 seconds the blips come every 0.5 s, from 8 to 14 every 0.3 s; below 7 the
		// blips stop and finaltick plays once, guarded by once.
		if(timeLeft<41&&timeLeft>15){
		waittime=0.5f;
		}
		if(timeLeft<15&&timeLeft>7){
		waittime=0.3f;
		}
		if(timeLeft<7){
		blip1.SetActive(false);
		blip2.SetActive(false);
		if(once){
		finaltick.SetActive(true);
		finaltick.audio .Play();
		once=false;
		}
		}
	
	}
		// Escape loads scene 0 without resetting the static bomb and kit counts.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(0);
		}
	}
	/// <summary>
	/// Plays blip1 then blip2, each followed by waittime seconds, keeping call false for the whole
	/// run.
	/// </summary>
	IEnumerator ticking(){
	call=false;
			blip1.audio.Play ();
		yield return new WaitForSeconds(waittime);
		blip2.audio.Play();
		yield return new WaitForSeconds(waittime);
		call=true;
	}
	void OnClick (){
	
	// fwd * 10 only gives the direction (+z); no distance limit is passed. Later steps read the
	// collider of every result, so each ray is expected to hit an object.
	for(int i=0; i<4;i++){
		Physics.Raycast(code[i].position,fwd * 10, out hits[i]);
	}
	
	for(int i=0; i<4;i++){
		Physics.Raycast(playercode[i].position,fwd * 10, out hits2[i]);
	}
	donotrepeat();
	
	}
	void cowsandbulls(){
		
		green=0;
		yellow=0;
		// A digit that is not in place counts as misplaced if it matches any other player slot.
		// The code 1234 against the guess 2134 gives 2 right and 2 misplaced.
		if(hits[0].collider.tag==hits2[0].collider.tag){
			green++;}
			else if(hits[0].collider.tag==hits2[1].collider.tag||hits[0].collider.tag==hits2[2].collider.tag||hits[0].collider.tag==hits2[3].collider.tag){
				yellow++;
			}
		
		if(hits[1].collider.tag==hits2[1].collider.tag){
			green++;}
			else if(hits[1].collider.tag==hits2[0].collider.tag||hits[1].collider.tag==hits2[2].collider.tag||hits[1].collider.tag==hits2[3].collider.tag){
				yellow++;
			}
		
		if(hits[2].collider.tag==hits2[2].collider.tag){
			green++;}
			else if(hits[2].collider.tag==hits2[0].collider.tag||hits[2].collider.tag==hits2[1].collider.tag||hits[2].collider.tag==hits2[3].collider.tag){
				yellow++;
			}
		
		if(hits[3].collider.tag==hits2[3].collider.tag){
			green++;}
			else if(hits[3].collider.tag==hits2[0].collider.tag||hits[3].collider.tag==hits2[1].collider.tag||hits[3].collider.tag==hits2[2].collider.tag){
				yellow++;
			}
		
	// Shows the right-place count in gre and the misplaced count in red before isWinner judges the
	// round.
	gre.text= string.Empty + green;
	red.text= string.Empty + yellow;
	
		isWinner();	
	}

	/// <summary>
	/// Accepts a guess only when the four player tags are pairwise different and no slot is still
	/// an object named star; for example 1123 fails the first test. An accepted guess costs one kit
	/// and is scored, any other ends the game with the repeat message.
	/// </summary>
	void donotrepeat(){
		if (hits2[0].collider.tag!=hits2[1].collider.tag&&
			hits2[0].collider.tag!=hits2[2].collider.tag&&
			hits2[0].collider.tag!=hits2[3].collider.tag){
			if (hits2[1].collider.tag!=hits2[2].collider.tag&&
				hits2[1].collider.tag!=hits2[3].collider.tag){
				if (hits2[2].collider.tag!=hits2[3].collider.tag&&
					hits2[0].collider.name!="star"&&
					hits2[1].collider.name!="star"&&
					hits2[2].collider.name!="star"&&
					hits2[3].collider.name!="star"){
				diffusekit--;
				tempdiffuse=	diffusekit;
				diffusekits.text= string.Empty +diffusekit;
				cowsandbulls();
				
				}
				else{
				GameOver.SetActive(true);
					repeat.SetActive(true);
					collider.enabled=true;
					white.SetActive(true);
					restart.SetActive(true);
					wrong=true;
				}
			}
			else{
					GameOver.SetActive(true);
					collider.enabled=true;
					repeat.SetActive(true);
					white.SetActive(true);
					restart.SetActive(true);
					wrong=true;
				}
		}
		else{
				GameOver.SetActive(true);
					collider.enabled=true;
					repeat.SetActive(true);
					white.SetActive(true);
					restart.SetActive(true);
					wrong=true;
			}
		
		
		
	}

	/// <summary>
	/// levelfin, set on four right, stops Update's timer until reset clears it.
	/// </summary>
	void isWinner(){
		
		if(green==4){
			finaltick.SetActive(false);
			levelfin=true;
			bombnumber++;
				bombnumbers.text= string.Empty + bombnumber + "/20";
			bdsound.audio.Play();
			
			// At 20 bombs the defused screen and restart appear, matching the /20 counter.
			if(bombnumber==20){
			white.SetActive(true);
			bd.SetActive(true);
			restart.SetActive(true);
			}
			else if(diffusekit==0&&bombnumber!=20){
				GameOver.SetActive(true);
				
				dknomore.SetActive(true);
				white.SetActive(true);
				restart.SetActive(true);
				wrong=true;
			}
			else {
				
				// All nine number objects go back to originalposition so only the four that
				// shuffle moves sit on the pos slots.
				for(int i=0; i<9; i++ ){
					numbers[i].transform.position= originalposition.position;
				}
				reset();
				shuffle(numbers);
				
			}
		}
				else if(diffusekit==0&&bombnumber!=20){
				GameOver.SetActive(true);
				
				dknomore.SetActive(true);
				white.SetActive(true);
				restart.SetActive(true);
				wrong=true;
			}
	}
	
	/// <summary>
	/// Fisher-Yates shuffle of the whole array, then the first four entries are placed on the four
	/// pos slots for the round.
	/// </summary>
	void shuffle (GameObject[] arr) {
		for (int i = arr.Length - 1; i > 0; i--) {
			// The int overload excludes its upper bound, so r is 0..i and arr[i] may stay in place.
			int r = Random.Range(0,i+1);
			GameObject tmp = arr[i];
			arr[i] = arr[r];	
			arr[r] = tmp;
		}
		for (int i= 0; i< 4 ; i++) {
			numbers[i].transform.position=pos[i].position;
		}
	}
	
	/// <summary>
	/// Restores tick speed, blips and counters, swaps each object the player rays hit for a fresh
	/// star at its spawn point, and starts the defuse countdown.
	/// </summary>
	void reset(){
	waittime=1;
		blip1.SetActive(true);
		blip2.SetActive(true);
		once=true;
		call=true;
		wrong=true;
		green=0;
		yellow=0;
		gre.text= string.Empty + green;
		red.text= string.Empty + yellow;
		for (int i =0; i<4;i++){
			Destroy(hits2[i].collider.gameObject);
			Instantiate(stars,spawn[i].position,spawn[i].rotation);
			levelfin=false;
			StartCoroutine(OnDiffuse());
		}
	}
	
	/// <summary>
	/// Shows 3, 2, 1, DEFUSE! at 0.7 s steps behind blocker, then enables input and sets the
	/// deadline from now.
	/// </summary>
	IEnumerator OnStart () {
		blocker.SetActive(true);
		wrong=true;
		wait.text="3";
		yield return new WaitForSeconds(0.7f);
		wait.text="2";
		yield return new WaitForSeconds(0.7f);
		wait.text="1";
		yield return new WaitForSeconds(0.7f);
		wait.text="DEFUSE!";
		yield return new WaitForSeconds(0.7f);
		wait.text= string.Empty;
		collider.enabled=true;
		blocker.SetActive(false);
		wrong=false;
		endtime=Time.time + 90;
	}
	
	/// <summary>
	/// After a 2 s BOMB DEFUSED message it runs the same countdown; the deadline is set only when
	/// it ends, so this time is not charged.
	/// </summary>
	IEnumerator OnDiffuse () {
		collider.enabled=false;
		blocker.SetActive(true);
		wrong=true;
		bombdiffused.text="BOMB DEFUSED";
		yield return new WaitForSeconds(2f);
		bombdiffused.text= string.Empty;
		wait.text="3";
		yield return new WaitForSeconds(0.7f);
		wait.text="2";
		yield return new WaitForSeconds(0.7f);
		wait.text="1";
		yield return new WaitForSeconds(0.7f);
		wait.text="DEFUSE!";
		yield return new WaitForSeconds(0.7f);
		wait.text=string.Empty;
		blocker.SetActive(false);
		collider.enabled=true;
		wrong=false;
		endtime=Time.time + 90;
	}
}
