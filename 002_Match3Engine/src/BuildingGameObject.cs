/*
 * Visual side of a Building. It switches which skin and craft-stage child objects are active by
 * name, plays transition animations found on the transition objects, shows or removes the
 * building's icon from the parent's state, and forwards pointer presses and clicks to the parent.
 * Parent must be set before UpdateSkin or UpdateIcon runs, because both read its CurrentState.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BuildingGameObject : MonoBehaviour
{
    public string buildingName;
    public GameObject[] buildingSkins;
    public GameObject[] buildingCraftStages;
    public Transform iconAttachPoint;
    public GameObject[] goTransitions;
    protected bool _showIcons;
    Building _parent;
    bool _skinAnimationForced = false;

    public Building Parent
    {
        get
        {
            return _parent;
        }
        set
        {
            // Icons are enabled only if iconAttachPoint is already assigned when Parent is set,
            // and assigning the attach point later does not turn them on.
            _parent = value;
            _showIcons = GetIconAttachPoint() != null;
        }
    }

    /// <summary>
    /// Looks up the GameUI window's icon container on every access instead of caching it.
    /// </summary>
    public UIBuildingIconsContainer IconsContainer
    {
        get { return MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>( "GameUI" ).iconsContainer; }
    }


    public Transform GetIconAttachPoint()
    {
        return iconAttachPoint;
    }

    // Наведение камеры на центр здания
    public void AimCamera()
    {
        CameraController cameraController = CameraController.Instance;

        // Проверка на заполоннность
        if( GetIconAttachPoint() == null )
        {
            Debug.LogErrorFormat( "IconAttachPoint is null in building object: {0}", buildingName );
            return;
        }

        cameraController.MoveCameraByTargetPosition( GetIconAttachPoint().position, cameraController.defaultLerpValue );
    }

    /// <summary>
    /// Presses and clicks are ignored while no Parent is set.
    /// </summary>
    public void OnBuildingPress( PointerEventData e )
    {
        if(Parent!=null)
        Parent.StartBuildingCustomize();
    }

    // Это событие приходит при нажатии на иконку поверх здания
    // При нажатии на здание сначала выводится ивент на pointer down, потом pointer up и потом происходит клик, если прошло мало времени. Из-за ожидания паузы клика, можно играть с input board в момент ожидания
    public void OnBuildingClick( PointerEventData e )
    {
        if(Parent!=null)
        Parent.OnBuildingClick();
    }

    // Обновить скин в VISUAL также мб state
    public virtual void UpdateSkin( string skinName, BuildingTransitionType transitionType )
    {
        // skinName must not be null, and each skin is matched by exact object name, so every skin
        // with a different name is switched off.
        foreach( var buildingSkin in buildingSkins )
        {
            if( buildingSkin == null )
                continue;

            // высчитываем состояние нашего скина и на основе его включаем или выключаем подпроверку.
            bool state = skinName.Equals( buildingSkin.name );

            // если есть еще анимзация при переключении то проигрываем ее
            BuildingTransitionAnimation building;
            BuildingTransitionAnimation[] bAnimations = buildingSkin.GetComponents<BuildingTransitionAnimation>();
            // A skin carrying a BuildingTransitionAnimation that targets skinName with
            // dontDisableGameObjectOnTransition set keeps its current active state.
            if( HasBuildingWithName( ref bAnimations, skinName, out building ) )
            {
                if( !building.dontDisableGameObjectOnTransition )
                    buildingSkin.SetActive( state );
            }
            else
            {
                buildingSkin.SetActive( state );
            }

            // запускаем анимацию по умолчанию для скина
            if( state && !_skinAnimationForced )
            {
                // _skinAnimationForced is never reset, so the forced Spine animation plays only
                // for the first matching skin on the first UpdateSkin this object receives.
                var spineAnimation = buildingSkin.GetComponent<BuildingSpineTransitionAnimation>();
                if( spineAnimation != null )
                {
                    spineAnimation.PlayForcedAnimation();
                }

                _skinAnimationForced = true;
            }

            if( state )
            {
                // Matching skins receive the parent's current state, so Parent must be non-null by
                // this point.
                var skinGO = buildingSkin.GetComponent<BuildingSkinGameObject>();
                if( skinGO != null )
                {
                    skinGO.UpdateByState( Parent.CurrentState );
                }
            }
        }

        // анимераум переход если есть
        if( transitionType != BuildingTransitionType.Never )
        {
            // Transitions run after the skins are switched, and the new skin name and the parent
            // state are used to select which animations play.
            AnimateBuildingTransition( transitionType, Parent.CurrentState, skinName );
        }

        // иконки
        if( _showIcons )
        {
            UpdateIcon();
        }
    }

    /// <summary>
    /// Returns the first animation whose targetSkinName equals name, and a null array yields false
    /// with building set to null.
    /// </summary>
    bool HasBuildingWithName( ref BuildingTransitionAnimation[] buildings, string name, out BuildingTransitionAnimation building )
    {
        building = null;
        if( buildings == null )
            return false;

        foreach( var bA in buildings )
        {
            if( bA.targetSkinName.Equals( name ) )
            {
                building = bA;
                return true;
            }
        }
        return false;
    }

    public void UpdateIcon()
    {
        // Only the Building and WaitingForButton states show an icon, and any other state removes
        // it.
        switch( Parent.CurrentState )
        {
            case Building.State.Building:
                IconsContainer.AddBuildingIcon( Parent, BuildingIconType.BuildingState );
                break;

            case Building.State.WaitingForButton:
                IconsContainer.AddBuildingIcon( Parent, BuildingIconType.WaitingForButton );
                break;

            default:
                IconsContainer.RemoveBuildingIcon( Parent );
                break;
        }
    }

    public virtual void UpdateCraft( string craftStageName )
    {
        // craftStageName must not be null, and a name that matches no stage hides all of them.
        foreach( var craftStage in buildingCraftStages )
        {
            if( craftStage == null )
                continue;

            // высчитываем состояние нашего скина и на основе его включаем или выключаем подпроверку.
            bool state = craftStageName.Equals( craftStage.name );
            craftStage.SetActive( state );
        }
    }

    protected void AnimateBuildingTransition( BuildingTransitionType transitionType, Building.State newState, string newSkin )
    {
        if( ResourceManager.GetGeneralSettings().DebugMode )
            Debug.Log( string.Format( "ANIMATE BUILDING TRANSITION {0} {1} {2} {3}",buildingName,newState,newSkin,transitionType ) );

        // проверяем все аниматоры на здании
        for( int i = 0 ; i < goTransitions.Length ; i++ )
        {
            if( goTransitions[i] == null )
                continue;

            // Null slots in goTransitions are skipped, and every BuildingTransitionAnimation on
            // each object decides for itself through ShouldPlay, so several can play for one
            // transition.
            var animations = goTransitions[i].GetComponents<BuildingTransitionAnimation>();
            foreach( var animation in animations )
            {
                // если нужно проигрываем
                if( animation.ShouldPlay( transitionType, newState, newSkin ) )
                {
                    animation.PlayAnimation();
                }
            }
        }
    }
}
