/*
 * Response of a random character purchase. Check passes only when result.latest_character parses
 * as an integer that is a defined CharacterMasterType. That check is what lets
 * GetLatestCharacterMasterType parse and cast the value without testing it again.
 */
using System;
using System.Collections.Generic;

namespace Telrinia
{
    [Serializable]
    public class PaymentCharacterRandomPaymentCreateApiResponse : BasicApiResponse
    {
        public PaymentCharacterRandomPaymentCreateApiResponseResult result;

        public override bool Check()
        {
            return ValidateLatestCharacterMasterType();
        }

        public bool ValidateLatestCharacterMasterType()
        {
            var rawLatestCharacter = result.latest_character;

            if (!int.TryParse(rawLatestCharacter, out var rawLatestCharacterInt))
            {
                return false;
            }

            // Example: "3" passes only if 3 is a CharacterMasterType value, while "abc" or an
            // empty string already fails at TryParse.
            return Enum.IsDefined(typeof(CharacterMasterType), rawLatestCharacterInt);
        }
    }

    [Serializable]
    public class PaymentCharacterRandomPaymentCreateApiResponseResult
    {
        public List<string> characters;
        public string latest_character;
        public int total_currency;

        public CharacterMasterType GetLatestCharacterMasterType()
        {
            return (CharacterMasterType) int.Parse(latest_character);
        }
    }
}
