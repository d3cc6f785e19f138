/*
 * Drives one tour slot card in a tour list. The owning UIControl_Tour calls Set_Data with a slot
 * index, which reads that slot's tour from Document.PlayingData and lays out one of four views:
 * locked, idle, in progress or reward ready. Set_Hero lets the parent assign a hero only while the
 * tour is idle, and Show_Hero either rebuilds the hero card and cost or resets the idle texts.
 * While the tour runs, LateUpdate advances the progress bar each frame and hands back to the
 * parent's Init once the end time has passed. Both button clicks pass this card to the parent.
 */
using UnityEngine;
using System ;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIItem_Tour : UIControl
{
	public UILabel	Text_LeftTime;
	public UILabel	Text_TourLand;
	public UILabel	Text_Description;
	public UILabel	Text_Cost;
	
	public UIButton	Btn_This;
	public UIButton	Btn_Tour;

	public UISprite	Spr_Cost;
	
	public Transform	Hero_Transform;		
	public UITexture	Texture_BG;
	
	public UIProgressBar	Progress;
	
	public UISprite         Spr_Block;

	/// <summary>
	/// Tour slot this card shows, 0 to 3 for the per-slot texts below; stays -1 until Set_Data
	/// runs.
	/// </summary>
	public int	Slot_Index = -1;
	public double	Max_Time = -1;
	
	public PlayData_Tour	Current_Tour = null;
	public PlayData_Hero	Selected_Hero = null;
	
	/// <summary>
	/// Hero card spawned under Hero_Transform. Set_Data and Show_Hero destroy the previous one
	/// before making another, so repeated calls replace cards rather than stack them.
	/// </summary>
	public UIItem_Unit	UnitHero = null;
	
	public GameObject Obj_UIEffect_JobProcessing;
	public GameObject Obj_UIEffect_JobEnd;
	
	public UIControl_Tour	Parents_Tour = null;
    
    
	public void OnClick_Tour()
	{        
		UnityEngine.Debug.Log( "OnClick_Tour" );
        
        Manager_Platform.Instance.Data_eye_Event("HERO_Tour");
        
		// Passes this card so the parent knows which slot's tour button was pressed.
		this.Parents_Tour.OnClick_Tour( this );
	}
	
	public void OnClick_This()
	{
		UnityEngine.Debug.Log( "OnClick_This" );
		
		this.Parents_Tour.OnClick_TourItem( this );
	}
	
	public void Set_Data( UIControl_Tour parents, int nTourIndex )
	{
		// Clears any hero card left from an earlier call, since the slot may now be locked or hold
		// a different hero.
		if( UnitHero != null )
		{
			GameObject.Destroy( UnitHero.gameObject );;
		}
		
        // Effects in this class are switched by position rather than SetActive: z 0 puts one in
        // place and z 100000 parks it. Both start parked here, and only the Process or
        // Ready_Reward branch below brings one back.
        Obj_UIEffect_JobProcessing.gameObject.transform.localPosition = new Vector3( 0, 43, 100000 );
        Obj_UIEffect_JobEnd.gameObject.transform.localPosition = new Vector3( 0, 43, 100000 );
        
		Selected_Hero = null;
		
		this.Parents_Tour = parents;
		this.Slot_Index = nTourIndex;
		
		// Re-reads the cost sprite from the cost label's parent on every call, replacing whatever
		// the inspector assigned.
		this.Spr_Cost = this.Text_Cost.transform.parent.GetComponent<UISprite>();
		
        // Writes 4 into the user's Max_Tour on every call, before the slot's tour is looked up.
        Document.PlayingData.UserDB.Max_Tour = 4;
        
		Current_Tour = Document.PlayingData.Get_Tour( nTourIndex );
		// No tour record exists for this index. The block sprite and the slot's open-condition
		// text are shown with a zero cost, and both buttons are disabled; the Disable branch below
		// does the same for a tour marked disabled.
		if( Current_Tour == null )
		{
			UnityEngine.Debug.LogError("널은 안되요");
            
            Spr_Block.gameObject.SetActive( true );
            
            // There is no default case, so an index outside 0 to 3 keeps the label's previous
            // text.
            switch( Slot_Index )
            {
                case 0: Text_Description.text =	TranslateMessage.Write( Message_Translate.표시_탐험1_오픈 );	break;
                case 1: Text_Description.text =	TranslateMessage.Write( Message_Translate.표시_탐험2_오픈 );	break;
                case 2: Text_Description.text =	TranslateMessage.Write( Message_Translate.표시_탐험3_오픈 );	break;
                case 3: Text_Description.text =	TranslateMessage.Write( Message_Translate.표시_탐험4_오픈 );	break;
            }
            
			Text_Cost.text = "0";
			
			Btn_This.isEnabled = false;
			Btn_Tour.isEnabled = false;
			
			Progress.gameObject.SetActive( false );
			Spr_Cost.gameObject.SetActive( true );
		}
		else if( Current_Tour.DBData.Status == Status_TableItem.Disable )
		{
			Spr_Block.gameObject.SetActive( true );
            
            switch( Slot_Index )
            {
                case 0: Text_Description.text =	TranslateMessage.Write( Message_Translate.표시_탐험1_오픈 );	break;
                case 1: Text_Description.text =	TranslateMessage.Write( Message_Translate.표시_탐험2_오픈 );	break;
                case 2: Text_Description.text =	TranslateMessage.Write( Message_Translate.표시_탐험3_오픈 );	break;
                case 3: Text_Description.text =	TranslateMessage.Write( Message_Translate.표시_탐험4_오픈 );	break;
            }
            
			Text_Cost.text = "0";
			
			Btn_This.isEnabled = false;
			Btn_Tour.isEnabled = false;
			
			Progress.gameObject.SetActive( false );
			Spr_Cost.gameObject.SetActive( true );
		}
		else
		{
			Spr_Block.gameObject.SetActive( false );
			Btn_This.isEnabled = true;
			// The tour button stays disabled until a hero is chosen. Show_Hero enables it, and the
			// Process and Ready_Reward branches enable it directly.
			Btn_Tour.isEnabled = false;
			
			// Idle tour, either never started or with its reward already collected: shows the
			// start label and a duration text.
			if( Current_Tour.TourStatus == Tour_Status.None
				|| Current_Tour.TourStatus == Tour_Status.Getted_Reward )
			{
				Spr_Cost.gameObject.SetActive( true );
				Btn_Tour.gameObject.SetActive( true );
				
				Btn_Tour.Label.transform.localPosition = new Vector3( -72, 0, 0 );
				Btn_Tour.Label.text = TranslateMessage.Write( Message_Translate.표시_탐험 );
				
                // The duration in the description is the server's tour minutes minus the VIP
                // bonus, e.g. 60 - 10 gives 50.
                int resultTime = Document.ServerData.Tour_Minute - Document.PlayingData.Get_VIP_Tour_Bonus ;
				switch( Slot_Index )
				{
				case 0:
					Text_Description.text =	TranslateMessage.Format(
													Message_Translate.표시_숲탐험, 
													resultTime
										);
                    // The format groups thousands and still prints 0 as "0". The real cost appears
                    // only after Show_Hero prices a hero.
                    Text_Cost.text = string.Format( "{0:#,###,##0}", 0 );
                    break;
				case 1:
					Text_Description.text = TranslateMessage.Format(
													Message_Translate.표시_용암탐험, 
													resultTime
										);
                    Text_Cost.text = string.Format( "{0:#,###,##0}", 0 );
					break;
				case 2:
					Text_Description.text = TranslateMessage.Format(
													Message_Translate.표시_빙산탐험, 
													resultTime
										);
                    Text_Cost.text = string.Format( "{0:#,###,##0}", 0 );
					break;
				case 3:
					Text_Description.text = TranslateMessage.Format(
														Message_Translate.표시_용의둥지탐험, 
														resultTime
													);
                    Text_Cost.text = string.Format( "{0:#,###,##0}", 0 );
					break;
				}
				
				Progress.gameObject.SetActive( false );
			}
			else if( Current_Tour.TourStatus == Tour_Status.Process )
			{
                // Running tour: the processing effect is in place and the end effect parked. The
                // button is enabled but hidden, and LateUpdate fills the progress bar shown here.
                Obj_UIEffect_JobProcessing.gameObject.transform.localPosition = new Vector3( 0, 43, 0 );
                Obj_UIEffect_JobEnd.gameObject.transform.localPosition = new Vector3( 0, 43, 100000 );
                
				Btn_Tour.isEnabled = true;
				Btn_Tour.gameObject.SetActive( false );
				
				Progress.gameObject.SetActive( true );
				
				// Running tours look the hero up with Get_MYHero, while reward-ready ones below
				// use Find_AllHero.
				Selected_Hero = Document.PlayingData.Get_MYHero( Current_Tour.HeroId );
				
				this.Show_Hero();
			}
			else if( Current_Tour.TourStatus == Tour_Status.Ready_Reward )
			{
                
                Obj_UIEffect_JobProcessing.gameObject.transform.localPosition = new Vector3( 0, 43, 100000 );
                Obj_UIEffect_JobEnd.gameObject.transform.localPosition = new Vector3( 0, 43, 0 );
                
                Btn_Tour.gameObject.SetActive( true );
				Btn_Tour.Label.text = TranslateMessage.Write( Message_Translate.표시_탐험_완료 );
				Btn_Tour.isEnabled = true;
				
				// The label is centred here, while the idle layout shifts it to x -72 beside the
				// cost sprite, which this state hides.
				Btn_Tour.Label.transform.localPosition = new Vector3( 0, 0, 0 );
				
				Spr_Cost.gameObject.SetActive( false );
				
                UnityEngine.Debug.Log(Current_Tour.HeroId);
				Selected_Hero = Document.PlayingData.Find_AllHero( Current_Tour.HeroId );
				
				this.Show_Hero();
                
			}
		}
	}
	
	public bool Set_Hero( PlayData_Hero hero )
	{
		// Only an idle tour takes a new hero. For a running or reward-ready tour nothing changes,
		// and false tells the caller the assignment was refused.
		if( Current_Tour.TourStatus == Tour_Status.None
			|| Current_Tour.TourStatus == Tour_Status.Getted_Reward )
		{			
			
			UnityEngine.Debug.Log( "Set Hero! : " + hero );
			
			
			this.Selected_Hero = hero;
			
			this.Show_Hero();
			
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Has two layouts: with a hero it builds the hero card and prices the tour by grade; without
	/// one it resets the card to the slot's idle start view.
	/// </summary>
	private void	Show_Hero()
	{
		if( Selected_Hero != null )
		{
			Text_Description.text = string.Empty;
			
			Btn_Tour.isEnabled = true;
			
			if( UnitHero != null )
			{
				GameObject.Destroy( UnitHero.gameObject );;
			}
			
            Hero_Transform.transform.localPosition = new Vector3( 0, -128, -150 );
            
            // NGUITools.AddChild instantiates the popup manager's unit prefab as a child of
            // Hero_Transform, so the card sits at that anchor.
            GameObject	obj = NGUITools.AddChild( Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject );
            UnitHero = obj.GetComponent<UIItem_Unit>();
            
			UnitHero.Set_Data( this, Selected_Hero, 168 , false, false, false, null );
			
			// Cost is the hero's grade times 2000, e.g. grade 3 shows "6,000".
			Text_Cost.text = string.Format( "{0:#,###,##0}", Selected_Hero.Data.Grade * 2000 );
			
			// Animator Speed 1 keeps the hero moving during a run. At reward time the speed is set
			// to 0 and the "win" state is played.
			if( Current_Tour.TourStatus == Tour_Status.Process )
			{
				UnitHero.MyUnit.Avatar.SetFloat( "Speed", 1.0f );
			}
			else if( Current_Tour.TourStatus == Tour_Status.Ready_Reward )
			{
				UnitHero.MyUnit.Avatar.SetFloat( "Speed", 0.0f );
				UnitHero.MyUnit.Avatar.Play( "win" );
			}
		}
		else
		{
			if( UnitHero != null )
			{
				GameObject.Destroy( UnitHero.gameObject );;
			}
			
            Obj_UIEffect_JobProcessing.gameObject.transform.localPosition = new Vector3( 0, 43, 100000 );
            Obj_UIEffect_JobEnd.gameObject.transform.localPosition = new Vector3( 0, 43, 100000 );
            
			Btn_Tour.isEnabled = false;
			
			Progress.gameObject.SetActive( false );
			Spr_Cost.gameObject.SetActive( true );
			
			Btn_Tour.gameObject.SetActive( true );
			Btn_Tour.Label.transform.localPosition = new Vector3( -72, 0, 0 );
			
			Btn_Tour.Label.text = TranslateMessage.Write( Message_Translate.표시_탐험 );
				
			// Unlike the idle branch of Set_Data, these descriptions use Write without the
			// duration argument.
			switch( Slot_Index )
			{
			case 0:
				Text_Description.text = TranslateMessage.Write( Message_Translate.표시_숲탐험 );
				Text_Cost.text = string.Format( "{0:#,###,##0}", 0 );
				break;
			case 1:
				Text_Description.text = TranslateMessage.Write( Message_Translate.표시_용암탐험 );
				Text_Cost.text = string.Format( "{0:#,###,##0}", 0 );
				break;
			case 2:
				Text_Description.text = TranslateMessage.Write( Message_Translate.표시_빙산탐험 );
				Text_Cost.text = string.Format( "{0:#,###,##0}", 0 );
				break;
			case 3:
				Text_Description.text = TranslateMessage.Write( Message_Translate.표시_용의둥지탐험 );
				Text_Cost.text = string.Format( "{0:#,###,##0}", 0 );
				break;
			}
			
			Progress.gameObject.SetActive( false );
		}
	}
	
	void LateUpdate()
	{
		// Acts only while the tour is in progress, comparing Current_Tour's times with local
		// DateTime.Now.
		if( Current_Tour != null && Current_Tour.TourStatus == Tour_Status.Process )
		{
			Text_LeftTime.text = Util.TimeToLeft_Format( Current_Tour.End_Time );
			
			TimeSpan TotalSpan = Current_Tour.End_Time - Current_Tour.Start_Time;
			TimeSpan LeftSpan = Current_Tour.End_Time - DateTime.Now;
			
			if( LeftSpan.TotalSeconds >= 0 )
			{
				// Fraction of time elapsed: a 30-minute tour with 10 minutes left gives (1800 -
				// 600) / 1800, about 0.67.
				Progress.value = (float)( TotalSpan.TotalSeconds - LeftSpan.TotalSeconds ) / (float)TotalSpan.TotalSeconds;
			}
			else if( LeftSpan.TotalSeconds > -4 )
			{
				Text_LeftTime.text = string.Empty;
				
				Btn_Tour.Label.transform.localPosition = new Vector3( 0, 0, 0 );
				
				Progress.gameObject.SetActive( false );
				Btn_Tour.gameObject.SetActive( true );
				Btn_Tour.Label.text = TranslateMessage.Write( Message_Translate.표시_탐험_완료중 );
				
				Spr_Cost.gameObject.SetActive(false);
			}
			else if( Parents_Tour.NetworkStatus == 0 ) //서버와 통신 중 아닐 때
			{
				Parents_Tour.Init();				
			}
		}
	}
}
