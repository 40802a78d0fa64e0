/*
 * Turns touch input into a movement vector and corner-pivot requests for the bread object, and
 * falls back to the "horizontal" and "vertical" input axes when no touch drives it. Each frame
 * Update first works out the bread's stance and the edge farthest from the camera, then
 * TouchUpdate sorts touches by count: one finger makes swipe gestures, two nudge, three or more
 * drive the camera. A swipe passes through direction detection, mapping to a flip or pivot, a
 * climbing check that may swap the gesture and hold it for a timed window, and force calculation.
 * The overridden members expose the resulting vector and which corners the current gesture names.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Engine.Input;

public class rcTouchInputControl : BreadGenericController {
    /// <summary>
    /// Finger that started the current one-finger gesture, -1 until a touch begins; only a touch
    /// with this ID can continue or end that gesture.
    /// </summary>
    private int currentFingerID = -1;

    /// <summary>
    /// Screen position where the current swipe, nudge or camera drag began; swipe direction and
    /// nudge force are both measured from it.
    /// </summary>
    private Vector2 startingPositionOfTouch;
    /// <summary>
    /// Value returned by CurrentMovementInput. Every method that writes it leaves it unit length or
    /// zero, so it carries direction only.
    /// </summary>
    private Vector2 currentTouchInput;

    private bool gestureInProcess;
    /// <summary>
    /// Set by ClimbingCheck after it substitutes a gesture; while true the swipe mapping keeps that
    /// gesture and ApplyGestureForce steers toward a computed climbing target.
    /// </summary>
    private bool automaticHold;
    private bool automaticHoldAllowed = true;

    private MovementType currentGesture;
    private MovementType previousGesture;

    private SwipeDirection swipeDirection;
    /// <summary>
    /// Edge picked by GetForwardEdge from the two corners farthest from the camera; it keeps its
    /// old value when those corners are diagonal or the bread is vertical.
    /// </summary>
    private Edge forwardEdge;

    private BreadControl bread;

    private BreadStance currentBreadStance;
    /// <summary>
    /// Remembers the last non-vertical stance, so a vertical bread can still be treated as facing
    /// up or down.
    /// </summary>
    private BreadStance lastBreadStance;

    private bool isNudging;
    public bool isMovingCamera;

    private Touch lastCameraTouchDetails;

    /// <summary>
    /// A vertical bread counts as facing up only when the stance before it was upwards. This flag
    /// chooses between the mirrored mappings for left, right and diagonal swipes and the sign of
    /// the climbing target offset.
    /// </summary>
    public bool IsFacingUp { get { return (currentBreadStance == BreadStance.FacingUpwards ||
                                    (currentBreadStance == BreadStance.Vertical && lastBreadStance == BreadStance.FacingUpwards)); } }

    /// <summary>
    /// Flipped by a one-finger tap that ends with no gesture recognised; only while true can
    /// GetForwardEdge put the bread into the Vertical stance.
    /// </summary>
    private bool climbingMode;
    /// <summary>
    /// Rebuilt on each non-vertical frame with keys "TL", "TR", "BL" and "BR" mapped to each
    /// corner's distance from the main camera.
    /// </summary>
    private Dictionary<string, float> cornersDistance = new Dictionary<string, float>();

    /// <summary>
    /// Length in seconds of an automatic climbing hold; a hold triggered at Time.time 12.0 keeps
    /// transitioningClimbing true until 12.75.
    /// </summary>
    private float transitionTime = 0.75f;

    private float currentTransitionTime;

    private bool transitioningClimbing() {
        return Time.time < currentTransitionTime;
    }

    /// <summary>
    /// Searches again after each level load so bread refers to an object in the loaded scene.
    /// </summary>
    private void OnLevelWasLoaded(int loadedLevel) {
        GetBread();
    }

    protected override void Start() {
        base.Start();
        GetBread();
    }

    /// <summary>
    /// Keeps the first BreadControl whose GameObject is named exactly "bread". If none matches,
    /// bread keeps its earlier value, null before any match, and Update then skips all touch
    /// handling.
    /// </summary>
    private void GetBread() {
        BreadControl[] breadObjects = FindObjectsOfType<BreadControl>();

        for (int i = 0; i < breadObjects.Length; i++) {
            if (breadObjects[i].name == "bread") {

                bread = breadObjects[i];
                break;
            }
        }
    }

    protected override void Update() {
        base.Update();

        // Stance and forward edge are refreshed before touches are read because the gesture
        // mappings in TouchUpdate depend on both.
        if (bread != null && GameManager.Instance.inGame == true) {
            GetForwardEdge();
            TouchUpdate();
        }
    }

    /// <summary>
    /// Derives the stance from the root body's Z rotation, then the forward edge from which corners
    /// lie farthest from the camera. Returns early without changing anything while the bread has no
    /// root rigidbody.
    /// </summary>
    private void GetForwardEdge() {

        if (bread.rootRb == null) {
            return;
        }

        Vector3 rotation = bread.rootRb.transform.eulerAngles;

        float z = rotation.z;

        // Z within 50 degrees of upright counts as facing up, 130 to 200 as facing down; for
        // example z = 340 gives FacingUpwards and z = 170 FacingDownwards.
        if (z > 290 || z < 50) {
            currentBreadStance = BreadStance.FacingUpwards;
            lastBreadStance = currentBreadStance;
        } else if (z > 130 && z < 200) {
            currentBreadStance = BreadStance.FacingDownwards;
            lastBreadStance = currentBreadStance;
        } else if(climbingMode) {

            // lastBreadStance is written only on entering Vertical, so it keeps the stance the
            // bread was in before it stood up.
            if (currentBreadStance != BreadStance.Vertical) {
                lastBreadStance = currentBreadStance;
            }

            currentBreadStance = BreadStance.Vertical;
        }

        // Distances are recomputed only when not vertical, so a vertical bread keeps the forward
        // edge it had before standing up.
        if (currentBreadStance != BreadStance.Vertical) {
            Vector3 cornerTL = bread.GetCorner(BreadCorners.TopLeft).attachPosition;
            Vector3 cornerTR = bread.GetCorner(BreadCorners.TopRight).attachPosition;
            Vector3 cornerBL = bread.GetCorner(BreadCorners.BottomLeft).attachPosition;
            Vector3 cornerBR = bread.GetCorner(BreadCorners.BottomRight).attachPosition;

            cornersDistance.Clear();
            cornersDistance.Add("TL", (cornerTL - Camera.main.transform.position).magnitude * 100f);
            cornersDistance.Add("TR", (cornerTR - Camera.main.transform.position).magnitude * 100f);
            cornersDistance.Add("BL", (cornerBL - Camera.main.transform.position).magnitude * 100f);
            cornersDistance.Add("BR", (cornerBR - Camera.main.transform.position).magnitude * 100f);

            // Single pass that tracks the two largest distances, starting from a "NULL" entry at
            // 0. With TL 500, TR 480, BL 300, BR 290: TL becomes greatest, the TL check on the
            // second condition is skipped because the key matches, TR then becomes second, and the
            // rest are smaller, giving TL and TR.
            KeyValuePair<string, float> greatestDistance = new KeyValuePair<string, float>("NULL", 0f);
            KeyValuePair<string, float> SecondGreatestDistance = greatestDistance;
            foreach (var item in cornersDistance)
            {
                if (item.Value > greatestDistance.Value)
                {
                    SecondGreatestDistance = greatestDistance;
                    greatestDistance = item;
                }

                if (item.Value > SecondGreatestDistance.Value && item.Key != greatestDistance.Key)
                {
                    SecondGreatestDistance = item;
                }
            }

            // Only adjacent corner pairs name an edge; a diagonal pair such as TL with BR leaves
            // forwardEdge as it was.
            switch (greatestDistance.Key) {
                case "TL":
                    switch (SecondGreatestDistance.Key) {
                        case "TL":
                        break;
                        case "TR":
                            forwardEdge = Edge.TL_TR;
                            break;
                        case "BL":
                            forwardEdge = Edge.TL_BL;
                            break;
                        case "BR":
                        break;
                    }
                    break;
                case "TR":
                    switch (SecondGreatestDistance.Key) {
                        case "TL":
                            forwardEdge = Edge.TL_TR;
                        break;
                        case "TR":
                        break;
                        case "BL":
                        break;
                        case "BR":
                            forwardEdge = Edge.TR_BR;
                        break;
                    }
                    break;
                case "BL":
                    switch (SecondGreatestDistance.Key) {
                        case "TL":
                            forwardEdge = Edge.TL_BL;
                        break;
                        case "TR":
                        break;
                        case "BL":
                        break;
                        case "BR":
                            forwardEdge = Edge.BL_BR;
                        break;
                    }
                    break;
                case "BR":
                    switch (SecondGreatestDistance.Key) {
                        case "TL":
                        break;
                        case "TR":
                            forwardEdge = Edge.TR_BR;
                        break;
                        case "BL":
                            forwardEdge = Edge.BL_BR;
                        break;
                        case "BR":
                        break;
                    }
                    break;
            }


        }
    }

    /// <summary>
    /// Branches on how many touches are down. One finger tracks a swipe from Began to Ended, two
    /// fingers nudge using the first touch, three or more move the camera with the third, and no
    /// touches resets gesture state and falls back to the input axes.
    /// </summary>
    protected void TouchUpdate() {

        //Rotation gesture
        if (Input.touchCount == 1) {
            Touch currentTouch = Input.GetTouch(0);

            //User began touching, save starting touch position
            if (currentTouch.phase == TouchPhase.Began && gestureInProcess == false) {
                startingPositionOfTouch = currentTouch.position;
                currentFingerID = currentTouch.fingerId;
                gestureInProcess = true;
            } else if (currentTouch.phase == TouchPhase.Ended && gestureInProcess == true && currentFingerID == currentTouch.fingerId) {
                gestureInProcess = false;

                if (currentGesture == MovementType.NoGesture) {
                    climbingMode = !climbingMode;
                }

                currentGesture = MovementType.NoGesture;
            } else if (gestureInProcess == true && currentFingerID == currentTouch.fingerId) {
                CalculateGesture(currentTouch.position);
            }
        } else if (Input.touchCount == 2) {

            // Only the first touch is read; its offset from where it began is passed to
            // ApplyMovementForce as a held nudge.
            Touch currentTouch = Input.GetTouch(0);

            if (currentTouch.phase == TouchPhase.Began) {
                startingPositionOfTouch = currentTouch.position;
                isNudging = true;

                ApplyMovementForce(currentTouch.position, true);
            } else if (currentTouch.phase == TouchPhase.Moved || currentTouch.phase == TouchPhase.Stationary) {
                ApplyMovementForce(currentTouch.position, true);
            } else {

                // Ended or cancelled first touch stops the nudge, and the movement vector falls
                // back to the input axes.
                isNudging = false;
                ApplyMovementForce(currentTouch.position, false);
            }
        } else if (Input.touchCount > 2) {
            // The third touch steers the camera; its details are stored on each moved or
            // stationary frame and remain readable through GetTouchCameraDetails after it lifts.
            Touch currentTouch = Input.GetTouch(2);

            if (currentTouch.phase == TouchPhase.Began) {
                startingPositionOfTouch = currentTouch.position;
                isMovingCamera = true;
                isNudging = false;
            } else if (currentTouch.phase == TouchPhase.Moved || currentTouch.phase == TouchPhase.Stationary) {

                lastCameraTouchDetails = currentTouch;

                isMovingCamera = true;
            } else {
                isMovingCamera = false;
            }
        } else {

            // With no touches the axes drive movement, and a gesture left running, for example by
            // a finger that lifted as another touched, is cleared.
            ApplyMovementForce(Vector2.zero, false);

            if (gestureInProcess) {
                gestureInProcess = false;
                currentGesture = MovementType.NoGesture;
            }

            isMovingCamera = false;
            isNudging = false;
        }
    }

    /// <summary>
    /// Order matters: the direction feeds the mapping, ClimbingCheck may replace the mapped gesture
    /// and set automaticHold, and only then is the force computed from the final gesture.
    /// </summary>
    private void CalculateGesture(Vector2 touchEndingPosition) {

        GetDirectionOfSwipe(touchEndingPosition);
        GestureDirectionToControlConverter();
        ClimbingCheck();
        ApplyGestureForce();
    }

    /// <summary>
    /// Classifies the swipe from its start point by comparing the unit direction against ±0.3. A
    /// drag of (10, 100) pixels normalises to about (0.10, 0.99), giving Forward; (70, 70) gives
    /// (0.71, 0.71), which is TopRight. When no branch matches, swipeDirection keeps its previous
    /// value.
    /// </summary>
    private void GetDirectionOfSwipe(Vector2 touchEndingPosition) {
        Vector2 currentSwipe = touchEndingPosition - startingPositionOfTouch;
        float magnitude = currentSwipe.magnitude;

        Vector2 direction = currentSwipe / magnitude;

        direction = direction.normalized;

        if (direction.y > 0.3f && direction.x < 0.3f && direction.x > -0.3f) {
            swipeDirection = SwipeDirection.Forward;
        } else if (direction.y < -0.3f && direction.x < 0.3f && direction.x > -0.3f) {
            swipeDirection = SwipeDirection.Back;
        } else if (direction.x < -0.3f && direction.y < 0.3f && direction.y > -0.3f) {
            swipeDirection = SwipeDirection.Left;
        } else if (direction.x > 0.3f && direction.y < 0.3f && direction.y > -0.3f) {
            swipeDirection = SwipeDirection.Right;
        } else if (direction.x < -0.3f && direction.y > 0.3f) {
            swipeDirection = SwipeDirection.TopLeft;
        } else if (direction.x > 0.3f && direction.y > 0.3f) {
            swipeDirection = SwipeDirection.TopRight;
        } else if (direction.x < -0.3f && direction.y < -0.3f) {
            swipeDirection = SwipeDirection.BottomLeft;
        } else if (direction.x > 0.3f && direction.y < -0.3f) {
            swipeDirection = SwipeDirection.BottomRight;
        } else if (direction.x < 0.3f &&
            direction.x > -0.3f &&
            direction.y < 0.3f &&
            direction.y > -0.3f) {
            swipeDirection = SwipeDirection.None;
        }
    }

    private void GestureDirectionToControlConverter() {
        // Saved before the early return so previousGesture holds the prior frame's gesture even
        // while a hold is active.
        previousGesture = currentGesture;

        // During an automatic hold the gesture chosen by ClimbingCheck is kept rather than
        // remapped from the swipe.
        if (automaticHold) {
            return;
        }

        switch (swipeDirection) {
            case SwipeDirection.None:
                currentGesture = MovementType.NoGesture;
                break;
            // Forward flips over the forward edge and Back over the opposite edge; e.g. forward
            // edge TL_BL with a Back swipe gives FlipTR_BR.
            case SwipeDirection.Forward:
                switch (forwardEdge) {
                    case Edge.TL_TR:
                        currentGesture = MovementType.FlipTL_TR;
                        break;
                    case Edge.BL_BR:
                        currentGesture = MovementType.FlipBL_BR;
                        break;
                    case Edge.TL_BL:
                        currentGesture = MovementType.FlipTL_BL;
                        break;
                    case Edge.TR_BR:
                        currentGesture = MovementType.FlipTR_BR;
                        break;
                }
                break;
            case SwipeDirection.Back:
                switch (forwardEdge) {
                    case Edge.TL_TR:
                        currentGesture = MovementType.FlipBL_BR;
                        break;
                    case Edge.BL_BR:
                        currentGesture = MovementType.FlipTL_TR;
                        break;
                    case Edge.TL_BL:
                        currentGesture = MovementType.FlipTR_BR;
                        break;
                    case Edge.TR_BR:
                        currentGesture = MovementType.FlipTL_BL;
                        break;
                }
                break;
            case SwipeDirection.Left:

                // Left and right swap when the bread faces down, since its corners are mirrored on
                // screen; with forward edge TL_TR, Left gives FlipTL_BL facing up but FlipTR_BR
                // facing down.
                if (IsFacingUp) {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.FlipTL_BL;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.FlipTR_BR;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.FlipBL_BR;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.FlipTL_TR;
                            break;
                    }
                } else {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.FlipTR_BR;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.FlipTL_BL;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.FlipTL_TR;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.FlipBL_BR;
                            break;
                    }
                }
                break;
            case SwipeDirection.Right:
                if (IsFacingUp) {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.FlipTR_BR;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.FlipTL_BL;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.FlipTL_TR;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.FlipBL_BR;
                            break;
                    }
                } else {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.FlipTL_BL;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.FlipTR_BR;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.FlipBL_BR;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.FlipTL_TR;
                            break;
                    }
                }
                break;
            case SwipeDirection.TopLeft:
            case SwipeDirection.TopRight:
            case SwipeDirection.BottomLeft:
            case SwipeDirection.BottomRight:
                DiagonalMovementType();
                break;
        }
    }

    /// <summary>
    /// Maps a diagonal swipe to pivoting a single corner, chosen relative to the forward edge and
    /// mirrored left-right when facing down; e.g. TopLeft with forward edge TL_TR gives PivotTL
    /// facing up and PivotTR facing down.
    /// </summary>
    private void DiagonalMovementType() {
        switch (swipeDirection) {
            case SwipeDirection.TopLeft:

                if (IsFacingUp) {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.PivotTL;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.PivotBR;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.PivotBL;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.PivotTR;
                            break;
                    }
                } else {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.PivotTR;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.PivotBL;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.PivotTL;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.PivotBR;
                            break;
                    }
                }

                break;
            case SwipeDirection.TopRight:

                if (IsFacingUp) {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.PivotTR;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.PivotBL;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.PivotTL;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.PivotBR;
                            break;
                    }
                } else {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.PivotTL;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.PivotBR;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.PivotBL;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.PivotTR;
                            break;
                    }
                }
                break;

            case SwipeDirection.BottomLeft:

                if (IsFacingUp) {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.PivotBL;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.PivotTR;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.PivotBR;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.PivotTL;
                            break;
                    }
                } else {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.PivotBR;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.PivotTL;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.PivotTR;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.PivotBL;
                            break;
                    }
                }
                break;
            case SwipeDirection.BottomRight:

                if (IsFacingUp) {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.PivotBR;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.PivotTL;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.PivotTR;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.PivotBL;
                            break;
                    }
                } else {
                    switch (forwardEdge) {
                        case Edge.TL_TR:
                            currentGesture = MovementType.PivotBL;
                            break;
                        case Edge.BL_BR:
                            currentGesture = MovementType.PivotTR;
                            break;
                        case Edge.TL_BL:
                            currentGesture = MovementType.PivotBR;
                            break;
                        case Edge.TR_BR:
                            currentGesture = MovementType.PivotTL;
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Runs after mapping. While a hold window is open it just keeps automaticHold on; otherwise it
    /// checks whether a vertical bread's gesture should be swapped for one that climbs, and clears
    /// automaticHold when none applies.
    /// </summary>
    private void ClimbingCheck() {

        if (transitioningClimbing()) {
            automaticHold = true;
            return;
        }

        if (automaticHoldAllowed) {
            switch (currentGesture) {
                // Example: vertical bread, FlipTL_TR swiped, BL and BR both able to pivot and TL
                // lower than BL, so the gesture becomes FlipBL_BR and, with Time.time 4.0, the
                // hold lasts until 4.75. The return skips the reset at the end of the method.
                case MovementType.FlipTL_TR:

                    bool CanPivotBL = bread.GetCorner(BreadCorners.BottomLeft).CanPivot;
                    bool CanPivotBR = bread.GetCorner(BreadCorners.BottomRight).CanPivot;
                    bool TLLessThanBL = bread.GetCorner(BreadCorners.TopLeft).attachPosition.y <
                                                            bread.GetCorner(BreadCorners.BottomLeft).attachPosition.y;

                    if (CanPivotBL && CanPivotBR && TLLessThanBL && currentBreadStance == BreadStance.Vertical) {
                        currentGesture = MovementType.FlipBL_BR;
                        automaticHold = true;

                        currentTransitionTime = Time.time + transitionTime;
                        return;
                    }

                    break;
                case MovementType.FlipBL_BR:

                    bool CanPivotTL = bread.GetCorner(BreadCorners.TopLeft).CanPivot;
                    bool CanPivotTR = bread.GetCorner(BreadCorners.TopRight).CanPivot;
                    bool BLLessThanTL = bread.GetCorner(BreadCorners.BottomLeft).attachPosition.y <
                                                bread.GetCorner(BreadCorners.TopLeft).attachPosition.y;

                    if (CanPivotTL && CanPivotTR && BLLessThanTL && currentBreadStance == BreadStance.Vertical) {
                        currentGesture = MovementType.FlipTL_TR;
                        automaticHold = true;

                        currentTransitionTime = Time.time + transitionTime;
                        return;
                    }

                    break;
                case MovementType.FlipTL_BL:
                    bool CanPivotBRFromTL = bread.GetCorner(BreadCorners.BottomRight).CanPivot;
                    bool CanPivotTrFromTL = bread.GetCorner(BreadCorners.TopRight).CanPivot;
                    bool BROjLessthanBL = bread.GetCorner(BreadCorners.BottomRight).attachPosition.y <
                                                bread.GetCorner(BreadCorners.BottomLeft).attachPosition.y;

                    if (CanPivotBRFromTL && CanPivotTrFromTL && BROjLessthanBL && currentBreadStance == BreadStance.Vertical) {
                        currentGesture = MovementType.FlipTR_BR;
                        automaticHold = true;

                        currentTransitionTime = Time.time + transitionTime;
                        return;
                    }

                    break;
                case MovementType.FlipTR_BR:
                    bool CanPivotTLFromTR = bread.GetCorner(BreadCorners.TopLeft).CanPivot;
                    bool CanPivotBLFromTR = bread.GetCorner(BreadCorners.BottomLeft).CanPivot;
                    bool BLOBJLessthanTL = bread.GetCorner(BreadCorners.BottomLeft).attachPosition.y <
                                                bread.GetCorner(BreadCorners.BottomRight).attachPosition.y;

                    if (CanPivotTLFromTR && CanPivotBLFromTR && BLOBJLessthanTL && currentBreadStance == BreadStance.Vertical) {
                        currentGesture = MovementType.FlipTL_BL;
                        automaticHold = true;

                        currentTransitionTime = Time.time + transitionTime;
                        return;
                    }

                    break;
                // Pivot gestures swap to the diagonally opposite corner when that corner can pivot
                // and the bread is vertical; e.g. PivotBL becomes PivotTR.
                case MovementType.PivotBL:
                    bool CanPivotTRPBL = bread.GetCorner(BreadCorners.TopRight).CanPivot;

                    if (CanPivotTRPBL && currentBreadStance == BreadStance.Vertical) {
                        currentGesture = MovementType.PivotTR;
                        automaticHold = true;
                        currentTransitionTime = Time.time + transitionTime;
                        return;
                    }
                    break;

                case MovementType.PivotBR:
                    bool CanPivotTLPBR = bread.GetCorner(BreadCorners.TopLeft).CanPivot;

                    if (CanPivotTLPBR && currentBreadStance == BreadStance.Vertical) {
                        currentGesture = MovementType.PivotTL;
                        automaticHold = true;
                        currentTransitionTime = Time.time + transitionTime;
                        return;
                    }
                    break;
                case MovementType.PivotTL:
                    bool CanPivotBrPTL = bread.GetCorner(BreadCorners.BottomRight).CanPivot;

                    if (CanPivotBrPTL && currentBreadStance == BreadStance.Vertical) {
                        currentGesture = MovementType.PivotBR;
                        automaticHold = true;
                        currentTransitionTime = Time.time + transitionTime;
                        return;
                    }
                    break;
                case MovementType.PivotTR:
                    bool CanPivotBLPTR = bread.GetCorner(BreadCorners.BottomLeft).CanPivot;

                    if (CanPivotBLPTR && currentBreadStance == BreadStance.Vertical) {
                        currentGesture = MovementType.PivotBL;
                        automaticHold = true;
                        currentTransitionTime = Time.time + transitionTime;
                        return;
                    }
                    break;
            }
        }

        // Reached when no swap applied, ending any earlier hold once its window has expired.
        automaticHold = false;
    }

    /// <summary>
    /// Sets currentTouchInput in one of three ways: an ordinary gesture pushes toward screen up, an
    /// automatic hold steers toward a climbing target, and NoGesture falls back to the axes.
    /// </summary>
    private void ApplyGestureForce() {
        if (currentGesture != MovementType.NoGesture && automaticHold == false) {
            // Adds straight up then renormalises, so repeated frames swing the vector toward (0,
            // 1): (1, 0) becomes (0.71, 0.71), then about (0.38, 0.92).
            currentTouchInput.x += Vector2.up.x;
            currentTouchInput.y += Vector2.up.y;
            currentTouchInput = currentTouchInput.normalized;
        } else if (automaticHold) {
            // For flips the midpoint is of the edge opposite the one in the gesture, e.g.
            // FlipTL_TR uses BL and BR; pivot gestures match no case and it stays at the world
            // origin.
            Vector3 cornersMidPoint = Vector3.zero;
            switch (currentGesture) {
                case MovementType.FlipTL_TR:
                    cornersMidPoint = (bread.GetCorner(BreadCorners.BottomLeft).attachPosition + bread.GetCorner(BreadCorners.BottomRight).attachPosition) / 2f;
                    break;
                case MovementType.FlipBL_BR:
                    cornersMidPoint = (bread.GetCorner(BreadCorners.TopLeft).attachPosition + bread.GetCorner(BreadCorners.TopRight).attachPosition) / 2f;
                    break;
                case MovementType.FlipTL_BL:
                    cornersMidPoint = (bread.GetCorner(BreadCorners.TopRight).attachPosition + bread.GetCorner(BreadCorners.BottomRight).attachPosition) / 2f;
                    break;
                case MovementType.FlipTR_BR:
                    cornersMidPoint = (bread.GetCorner(BreadCorners.TopLeft).attachPosition + bread.GetCorner(BreadCorners.BottomLeft).attachPosition) / 2f;
                    break;
            }

            Vector3 attachPoint = Vector3.zero;
            Vector3 colliderPoint = Vector3.zero;

            // Uses the first attached corner found; the direction runs from the nearest point on
            // its grip collider's bounds to its attach point, divided by its length to give a unit
            // vector.
            for (int i = 0; i < bread.corners.Length; i++) {
                if (bread.corners[i].attached) {
                    attachPoint = bread.corners[i].attachPosition;
                    colliderPoint = bread.corners[i].gripPoint.ClosestPointOnBounds(attachPoint);

                    break;
                }
            }

            Debug.DrawLine(attachPoint, colliderPoint, Color.blue);
            Vector3 dirAttachedCorner = attachPoint - colliderPoint;
            dirAttachedCorner /= dirAttachedCorner.magnitude;
            dirAttachedCorner.Normalize();

            Debug.DrawRay(attachPoint, dirAttachedCorner, Color.blue, 2);

            Vector3 target;

            // Target sits 2 world units above the midpoint plus one unit along the attached-corner
            // direction, reversed when facing down.
            if (IsFacingUp) {
                target = cornersMidPoint + (dirAttachedCorner) + new Vector3(0, 2, 0);
            } else {
                target = cornersMidPoint + -(dirAttachedCorner) + new Vector3(0, 2, 0);
            }

            Debug.DrawLine(cornersMidPoint, target, Color.red);

            // Both points are projected to screen space so the steering is expressed in the same
            // screen-relative terms as a swipe, then added to the current input and renormalised.
            Vector2 localStart = Camera.main.WorldToScreenPoint(cornersMidPoint);
            Vector2 localTarget = Camera.main.WorldToScreenPoint(target);

            Vector2 direction = localTarget - localStart;

            currentTouchInput.x += direction.x;
            currentTouchInput.y += direction.y;
            currentTouchInput = currentTouchInput.normalized;
        } else {

            currentTouchInput = Vector2.zero;

            var xAxis = m_inputContext.Axis("horizontal");
            var yAxis = m_inputContext.Axis("vertical");

            currentTouchInput = new Vector2(xAxis.Value, yAxis.Value);

            currentTouchInput = currentTouchInput.normalized;
        }
    }

    /// <summary>
    /// A held touch adds its offset from the start point and renormalises; e.g. current (0, 1) with
    /// a drag of (100, 0) gives (100, 1), roughly (1, 0.01), so the drag quickly dominates. A
    /// released touch replaces the vector with the two axes.
    /// </summary>
    private void ApplyMovementForce(Vector2 currentMovePosition, bool touchHeldDown) {
        if (touchHeldDown) {
            Vector2 currentForce = currentMovePosition - startingPositionOfTouch;
            currentTouchInput.x += currentForce.x;
            currentTouchInput.y += currentForce.y;
            currentTouchInput = currentTouchInput.normalized;
        } else {
            currentTouchInput = Vector2.zero;

            var xAxis = m_inputContext.Axis("horizontal");
            var yAxis = m_inputContext.Axis("vertical");

            currentTouchInput = new Vector2(xAxis.Value, yAxis.Value);
        }

        // Vector2.normalized returns zero for a zero or near-zero vector, so no input leaves the
        // vector at zero.
        currentTouchInput = currentTouchInput.normalized;
    }

    /// <summary>
    /// Clears movement, the recognised gesture and the running swipe so the next touch starts
    /// fresh.
    /// </summary>
    public void CancelTouch() {
        currentTouchInput = Vector2.zero;
        currentGesture = MovementType.NoGesture;
        gestureInProcess = false;
    }

    protected override Vector2 CurrentMovementInput {
        get { return currentTouchInput; }
    }

    protected override bool IsResetButtonPressed {
        get { return false; }
    }

    /// <summary>
    /// A corner is reported as pivoting when the current gesture names it: FlipTL_BL gives true for
    /// TopLeft and BottomLeft, PivotTR only for TopRight, and NoGesture for none.
    /// </summary>
    protected override bool IsAttemptingPivotOnCorner(BreadControl.BreadCorner corner) {
        switch (corner.CornerType) {
            case BreadCorners.BottomLeft:
                if (currentGesture == MovementType.FlipBL_BR || currentGesture == MovementType.FlipTL_BL || currentGesture == MovementType.PivotBL) {
                    return true;
                } else {
                    return false;
                }
            case BreadCorners.BottomRight:
                if (currentGesture == MovementType.FlipBL_BR || currentGesture == MovementType.FlipTR_BR || currentGesture == MovementType.PivotBR) {
                    return true;
                } else {
                    return false;
                }
            case BreadCorners.TopLeft:
                if (currentGesture == MovementType.FlipTL_TR || currentGesture == MovementType.FlipTL_BL || currentGesture == MovementType.PivotTL) {
                    return true;
                } else {
                    return false;
                }
            case BreadCorners.TopRight:
                if (currentGesture == MovementType.FlipTL_TR || currentGesture == MovementType.FlipTR_BR || currentGesture == MovementType.PivotTR) {
                    return true;
                } else {
                    return false;
                }
        }

        return false;
    }

    /// <summary>
    /// Touch input never issues a grab for any corner.
    /// </summary>
    protected override bool HasGrabButtonJustBeenPressedForCorner(BreadControl.BreadCorner corner) {
        return false;
    }

    /// <summary>
    /// Touch input never presents on the plate.
    /// </summary>
    protected override bool HasPresentOnPlateButtonJustBeenPressed {
        get { return false; }
    }

    /// <summary>
    /// Screen-space movement of the third touch over its last moved or stationary frame, widened to
    /// a Vector3 with z set to 0.
    /// </summary>
    public Vector3 GetTouchCameraDetails() {
        return lastCameraTouchDetails.deltaPosition;
    }
}
