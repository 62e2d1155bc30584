<?xml version="1.0" encoding="utf-8"?>
<!-- Parts shared by the referral stylesheets: the data of an openEHR eReferral (r:Referral_document) as HTML rows. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:r="http://schemas.oceanehr.com/templates" xmlns:oe="http://schemas.openehr.org/v1" exclude-result-prefixes="r oe">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>

  <xsl:template name="vrstica">
    <xsl:param name="naziv"/>
    <xsl:param name="vrednost"/>
    <xsl:if test="normalize-space($vrednost) != ''">
      <tr><th><xsl:value-of select="$naziv"/></th><td><xsl:value-of select="$vrednost"/></td></tr>
    </xsl:if>
  </xsl:template>

  <xsl:template name="datum">
    <xsl:param name="vrednost"/>
    <xsl:if test="$vrednost != ''">
      <xsl:value-of select="concat(substring($vrednost, 9, 2), '.', substring($vrednost, 6, 2), '.', substring($vrednost, 1, 4))"/>
    </xsl:if>
  </xsl:template>

  <xsl:template match="r:Referral_document" mode="podatki">
    <xsl:variable name="pacient" select="r:Personal_demographics"/>
    <xsl:variable name="napotovalec" select="r:Professional_demographics"/>
    <xsl:variable name="kontakt" select="r:Patient_contact"/>
    <tr><td colspan="2"><h3>Napotnica</h3></td></tr>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Številka napotnice</xsl:with-param>
      <xsl:with-param name="vrednost" select="r:context/r:Specific_details/r:referral_unique_identifier/r:value/oe:value"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Datum izdaje</xsl:with-param>
      <xsl:with-param name="vrednost"><xsl:call-template name="datum"><xsl:with-param name="vrednost" select="r:context/r:start_time/oe:value"/></xsl:call-template></xsl:with-param>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Status</xsl:with-param>
      <xsl:with-param name="vrednost" select="r:context/r:Specific_details/r:referral_status/r:value/oe:value"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Medij</xsl:with-param>
      <xsl:with-param name="vrednost" select="r:context/r:Specific_details/r:Administrative_data/r:medium/r:value/oe:value"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Vrsta napotitve</xsl:with-param>
      <xsl:with-param name="vrednost" select="r:context/r:Specific_details/r:Administrative_data/r:requestor_referral_type_id/r:value/oe:value"/>
    </xsl:call-template>
    <tr><td colspan="2"><h3>Pacient</h3></td></tr>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Ime in priimek</xsl:with-param>
      <xsl:with-param name="vrednost" select="concat($pacient/r:given_name/r:value/oe:value, ' ', $pacient/r:second_given_name/r:value/oe:value, ' ', $pacient/r:family_name/r:value/oe:value, ' ', $pacient/r:second_family_name/r:value/oe:value)"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Datum rojstva</xsl:with-param>
      <xsl:with-param name="vrednost"><xsl:call-template name="datum"><xsl:with-param name="vrednost" select="$pacient/r:birth_date/r:value/oe:value"/></xsl:call-template></xsl:with-param>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Spol</xsl:with-param>
      <xsl:with-param name="vrednost" select="$pacient/r:sex/r:value/oe:value"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">EMŠO</xsl:with-param>
      <xsl:with-param name="vrednost" select="$pacient/r:personal_identifier/r:value/oe:value"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Številka zavarovanca</xsl:with-param>
      <xsl:with-param name="vrednost" select="r:Personal_insurance/r:insurance_number/r:value/oe:value"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Kontaktna oseba</xsl:with-param>
      <xsl:with-param name="vrednost" select="concat($kontakt/r:given_name/r:value/oe:value, ' ', $kontakt/r:family_name/r:value/oe:value)"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Naslov</xsl:with-param>
      <xsl:with-param name="vrednost" select="concat($kontakt/r:address/r:street/r:value/oe:value, ' ', $kontakt/r:address/r:house_number/r:value/oe:value, ', ', $kontakt/r:address/r:postal_code/r:value/oe:value, ' ', $kontakt/r:address/r:city/r:value/oe:value)"/>
    </xsl:call-template>
    <xsl:for-each select="$kontakt/r:Telecoms/r:telecom">
      <xsl:call-template name="vrstica">
        <xsl:with-param name="naziv">Telefon</xsl:with-param>
        <xsl:with-param name="vrednost" select="r:value/oe:value"/>
      </xsl:call-template>
    </xsl:for-each>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">E-pošta</xsl:with-param>
      <xsl:with-param name="vrednost" select="$kontakt/r:email/r:value/oe:value"/>
    </xsl:call-template>
    <tr><td colspan="2"><h3>Napotni zdravnik</h3></td></tr>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Zdravnik</xsl:with-param>
      <xsl:with-param name="vrednost" select="concat($napotovalec/r:given_name/r:value/oe:value, ' ', $napotovalec/r:family_name/r:value/oe:value, ' (', $napotovalec/r:professional_identifier/r:value/oe:value, ')')"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Organizacija</xsl:with-param>
      <xsl:with-param name="vrednost" select="concat($napotovalec/r:organisation_name/r:value/oe:value, ' (', $napotovalec/r:organisation_identifier/r:value/oe:value, ')')"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Dejavnost</xsl:with-param>
      <xsl:with-param name="vrednost" select="$napotovalec/r:activity_code/r:value/oe:value"/>
    </xsl:call-template>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Regija</xsl:with-param>
      <xsl:with-param name="vrednost" select="$napotovalec/r:region/r:value/oe:value"/>
    </xsl:call-template>
    <tr><td colspan="2"><h3>Razlog napotitve</h3></td></tr>
    <xsl:call-template name="vrstica">
      <xsl:with-param name="naziv">Šifra MKB-10</xsl:with-param>
      <xsl:with-param name="vrednost" select="r:Referral_summary/r:reason_for_referral/r:value/oe:value"/>
    </xsl:call-template>
    <xsl:if test="r:Realizator_demographics | r:Realizator_institution">
      <tr><td colspan="2"><h3>Izvajalec</h3></td></tr>
      <xsl:call-template name="vrstica">
        <xsl:with-param name="naziv">Zdravnik</xsl:with-param>
        <xsl:with-param name="vrednost" select="concat(r:Realizator_demographics/r:given_name/r:value/oe:value, ' ', r:Realizator_demographics/r:family_name/r:value/oe:value)"/>
      </xsl:call-template>
      <xsl:call-template name="vrstica">
        <xsl:with-param name="naziv">Organizacija</xsl:with-param>
        <xsl:with-param name="vrednost" select="concat(r:Realizator_institution/r:organisation_name/r:value/oe:value, ' (', r:Realizator_institution/r:organisation_identifier/r:value/oe:value, ')')"/>
      </xsl:call-template>
      <xsl:call-template name="vrstica">
        <xsl:with-param name="naziv">Dejavnost</xsl:with-param>
        <xsl:with-param name="vrednost" select="r:Realizator_organisation/r:activity_code/r:value/oe:value"/>
      </xsl:call-template>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
