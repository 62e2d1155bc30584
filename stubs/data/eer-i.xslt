<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the prescription register's stylesheet (trans?tip=i): shows a document of the kind
     "Izdaja zdravil", as the library writes it in HL7 CDA, as HTML. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:h="urn:hl7-org:v3"
    xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" exclude-result-prefixes="h xsi">
  <xsl:template match="/h:ClinicalDocument">
    <html>
      <head><title>Izdaja zdravil</title></head>
      <body>
        <h1>Izdaja zdravil <xsl:value-of select="h:id/@extension"/></h1>
        <table>
          <tr><th>Datum</th><td><xsl:apply-templates select="h:effectiveTime/@value"/></td></tr>
          <tr><th>Pacient</th><td><xsl:apply-templates select="h:recordTarget/h:patientRole"/></td></tr>
          <tr><th>Avtor</th><td><xsl:apply-templates select="h:author/h:assignedAuthor"/></td></tr>
          <tr><th>Organizacija</th><td><xsl:apply-templates select="h:author/h:assignedAuthor/h:representedOrganization"/></td></tr>
        </table>
        <xsl:apply-templates select="h:component/h:structuredBody/h:component/h:section"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="h:patientRole | h:assignedAuthor | h:representedOrganization">
    <xsl:for-each select="*/h:name/* | h:name">
      <xsl:value-of select="."/><xsl:text> </xsl:text>
    </xsl:for-each>
    <xsl:text>(</xsl:text><xsl:value-of select="h:id/@extension"/><xsl:text>)</xsl:text>
  </xsl:template>

  <xsl:template match="h:section">
    <h2><xsl:value-of select="h:title"/></h2>
    <xsl:apply-templates select="h:text | h:entry/h:organizer"/>
  </xsl:template>

  <xsl:template match="h:text">
    <p><xsl:value-of select="."/></p>
  </xsl:template>

  <xsl:template match="h:organizer">
    <table border="1">
      <xsl:for-each select="h:component/*">
        <tr>
          <th><xsl:value-of select="h:code/@code"/></th>
          <td><xsl:apply-templates select="self::h:organizer | h:value"/></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>

  <xsl:template match="h:value[@xsi:type = 'TS']">
    <xsl:apply-templates select="@value"/>
  </xsl:template>

  <xsl:template match="@value">
    <xsl:value-of select="concat(substring(., 7, 2), '.', substring(., 5, 2), '.', substring(., 1, 4), ' ', substring(., 9, 2), ':', substring(., 11, 2))"/>
  </xsl:template>

  <xsl:template match="h:value[@xsi:type = 'BL']">
    <xsl:value-of select="substring('da', 1, 2 * (@value = 'true'))"/>
    <xsl:value-of select="substring('ne', 1, 2 * (@value != 'true'))"/>
  </xsl:template>

  <xsl:template match="h:value[@xsi:type = 'CV']">
    <xsl:value-of select="@displayName"/>
    <xsl:if test="not(string(@displayName))"><xsl:value-of select="@code"/></xsl:if>
  </xsl:template>

  <xsl:template match="h:value">
    <xsl:value-of select="."/><xsl:value-of select="@value"/>
  </xsl:template>
</xsl:stylesheet>
