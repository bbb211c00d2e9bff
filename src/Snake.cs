/*
 * Bites the first follower or player that enters its trigger, which makes that character sick. It
 * switches to the attack sound and animation. Animation events call the public methods.
 */
using UnityEngine;

public class Snake : MonoBehaviour
{
    [SerializeField]
    Animator _animator;
    [SerializeField]
    AudioSource _audioSource;
    [SerializeField]
    AudioClip _idleClip;
    [SerializeField]
    AudioClip _attackClip;

    bool _biteOnce;

    // Encontramos en animación
    public void MakeSoundIdleByAnimation()
    {
        _audioSource.clip = _idleClip;
        _audioSource.Play();
    }

    // Encontramos en animación
    public void DisableSnakeByAnimation()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!_biteOnce)
        {
            if (collision.tag == Tags.FOLLOWER || collision.tag == Tags.PLAYER)
            {
                // Set before acting, so any later contact is ignored for as long as this component
                // lives.
                _biteOnce = true;
                collision.gameObject.GetComponent<CharacterStatusController>().SetIsSick();
                // Cuts off the idle clip so the attack sound starts at once.
                _audioSource.Stop();
                _audioSource.clip = _attackClip;
                _audioSource.Play();
                _animator.SetTrigger("Attack");
            }
        }
    }
}
