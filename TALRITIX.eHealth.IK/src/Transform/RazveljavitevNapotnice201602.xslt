<?xml version="1.0" encoding="utf-8"?>
<!-- Cancellation of an eReferral as HTML, for the user to see what is signed: the reason, then the referral. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:r="http://schemas.oceanehr.com/templates" xmlns:oe="http://schemas.openehr.org/v1" exclude-result-prefixes="r oe">
  <xsl:include href="NapotnicaSkupno.xsl"/>
  <xsl:template match="/">
    <html>
      <head>
        <style>body { font-family: sans-serif; } h2 { border-bottom: 2px solid #345; } h3 { margin: 8px 0 2px; color: #345; } th { text-align: left; width: 35%; font-weight: normal; color: #555; }</style>
      </head>
      <body>
        <h2>Razveljavitev eNapotnice</h2>
        <table>
          <xsl:for-each select="r:Referral_document/r:Reason_for_cancellation">
            <tr><td colspan="2"><h3>Razlog razveljavitve</h3></td></tr>
            <xsl:call-template name="vrstica">
              <xsl:with-param name="naziv">Razlog</xsl:with-param>
              <xsl:with-param name="vrednost" select="r:reason/r:value/oe:value"/>
            </xsl:call-template>
            <xsl:call-template name="vrstica">
              <xsl:with-param name="naziv">Opis</xsl:with-param>
              <xsl:with-param name="vrednost" select="r:description/r:value/oe:value"/>
            </xsl:call-template>
          </xsl:for-each>
          <xsl:apply-templates select="r:Referral_document" mode="podatki"/>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
