/*
 * Flies an enemy projectile in an arc from a start position to a target map position, then
 * destroys itself. Setup fixes the arc and starts loading the bullet sprite, and flight begins
 * only once the sprite has arrived. Start wires a per-frame movement stream, a hit stream that
 * only counts while in flight, and a third stream that destroys the object once CanDestroy is set.
 */
using System;
using System.Collections;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneEnemyBulletController : MonoBehaviour
    {
        public SpriteRenderer BulletSprite;
        /// <summary>
        /// Stays false until the sprite load finishes, and goes back to false when the flight ends.
        /// The movement and hit streams both test it.
        /// </summary>
        private bool _isJumping = false;
        private MapPosition _jumpTargetMapPosition;
        private int _jumpingFrameCnt = 0;

        private Vector2 _jumpOriginalPosition = Vector2.zero;
        private Vector2 _jumpTopPosition = Vector2.zero;

        private float _damage;

        private bool CanDestroy;

        private bool IsloadedSprite;

        /// <summary>
        /// Coroutine that loads the named sprite asynchronously and pushes it to the observer as a
        /// single value.
        /// </summary>
        IEnumerator LoadSprite(IObserver<Sprite> observer, string spriteName)
        {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncEnemyBullet(spriteName);
            yield return req;
            var sprite = req.asset as Sprite;
            observer.OnNext(sprite);
            observer.OnCompleted();
        }

        /// <summary>
        /// Call this right after instantiating, before the first Update. Nothing moves until the
        /// sprite load completes.
        /// </summary>
        public void Setup(MapPosition targetMapPosition, Vector3 startPosition, string spriteName, float damage)
        {
            _jumpTargetMapPosition = targetMapPosition;
            _jumpOriginalPosition = new Vector2(startPosition.x, startPosition.y);
            // The apex sits one unit above the higher of the start and target heights. Its y value
            // is all the flight uses; x only advances by a fixed step.
            _jumpTopPosition = new Vector2(_jumpOriginalPosition.x - _jumpTargetMapPosition.X / 2,
                Mathf.Max(_jumpTargetMapPosition.Y, _jumpOriginalPosition.y) + 1.0f);
            _damage = damage;
            transform.position = startPosition;
            // The collider stays off for most of the flight so the bullet cannot hit characters it
            // passes over. It is turned back on near landing.
            GetComponent<BoxCollider2D>().enabled = false;

            // Flight starts inside this callback, so the first frame of movement waits for the
            // asset.
            Observable.FromCoroutine<Sprite>(observer => LoadSprite(observer, spriteName)).Subscribe(sprite =>
            {
                _isJumping = true;
                BulletSprite.sprite = sprite;
            });
        }

        public float GetDamage()
        {
            return _damage;
        }

        void Start()
        {
            // A collision with an object tagged "Character" counts only while in flight. It marks
            // the bullet for removal rather than destroying it here.
            this.OnTriggerEnter2DAsObservable()
                .Where(coll2D => _isJumping)
                .Where(coll2D => coll2D.gameObject.CompareTag("Character"))
                .Subscribe(coll2D =>
                {
                    // CharacterにHitして消す
                    CanDestroy = true;
                });

            // Each frame x advances by one 120th of the horizontal distance, so the whole trip
            // takes 120 frames. The y value follows sin(pi*n/120), which peaks at frame 60.
            this.UpdateAsObservable()
                .Where(_ => _isJumping)
                .Subscribe(_ =>
                {
                    _jumpingFrameCnt++;
                    // From frame 60 on, y falls from the apex toward the target. At n=60, t=1
                    // gives the apex y. At n=120, t=sin(pi)=0 gives exactly the target Y.
                    if (_jumpingFrameCnt >= 60)
                    {
                        // 3rd phase
                        var t = (float) System.Math.Sin(System.Math.PI * _jumpingFrameCnt / 120);
                        transform.position = new Vector3(
                            transform.position.x + (_jumpTargetMapPosition.X - _jumpOriginalPosition.x) / 120,
                            _jumpTopPosition.y - (_jumpTopPosition.y - _jumpTargetMapPosition.Y) * (1.0f - t),
                            transform.position.z);
                        // The collider is enabled at frame 115, five frames before landing, so
                        // hits only register at the end of the arc.
                        if (_jumpingFrameCnt == 115)
                        {
                            GetComponent<BoxCollider2D>().enabled = true;
                        }

                        // Landing resets the counter and marks the bullet for destruction even
                        // when nothing was hit.
                        if (_jumpingFrameCnt >= 120)
                        {
                            // END
                            _isJumping = false;
                            _jumpingFrameCnt = 0;
                            CanDestroy = true;
                        }
                    }
                    else
                    {
                        // 2nd phase
                        var t = (float) System.Math.Sin(System.Math.PI * _jumpingFrameCnt / 120);
                        // Rising phase, frames 1 to 59. For example, at n=30, t=sin(pi/4)≈0.71, so
                        // y is about 71% of the way from start to apex.
                        transform.position = new Vector3(
                            transform.position.x + (_jumpTargetMapPosition.X - _jumpOriginalPosition.x) / 120,
                            _jumpOriginalPosition.y + (_jumpTopPosition.y - _jumpOriginalPosition.y) * t,
                            transform.position.z);
                    }
                });

            // 削除シーケンス
            this.UpdateAsObservable()
                .Where(_ => CanDestroy)
                .Subscribe(_ => { Destroy(this.gameObject); });
        }
    }
}
