/*
 * Decides whether an attack category can hit a target type. Category 1 cannot hit type 11, and
 * category 3 cannot hit types 8 through 11. Every other combination, including unknown categories,
 * returns true.
 */
using UnityEngine;

public class HitCheckSCR : MonoBehaviour
{
    public string[] m_TypeName = new string[5];

    public bool _HitCheck(int attackTarget, int targetType) {
        switch (attackTarget){
        case 0:
            break;
        case 1:
            if (targetType == 11) return false;
            break;
        case 2:
            break;    
        case 3:
            if (targetType == 8 || targetType == 9 || targetType == 10 || targetType == 11) return false;
            break;
        }
        return true;
    }
}
